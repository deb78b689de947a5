/*
 * Declares no rules, so any NamespaceInfo instance passes validation as written.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class NamespaceInfoValidator : AbstractValidator<NamespaceInfo>
    {
        public NamespaceInfoValidator()
        {
        }
    }
}
