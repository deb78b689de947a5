/*
 * Declares no rules, so any EndpointInfo instance passes validation.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class EndpointInfoValidator : AbstractValidator<EndpointInfo>
    {
        public EndpointInfoValidator()
        {
        }
    }
}
