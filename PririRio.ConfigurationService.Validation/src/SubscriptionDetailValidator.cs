/*
 * Requires a subscription detail to have a non-null, non-empty Id and EndpointId.
 * SubscriptionInfoValidator applies it to each Detail.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class SubscriptionDetailValidator : AbstractValidator<SubscriptionDetail>
    {
        public SubscriptionDetailValidator()
        {
            RuleFor(x => x.Id).NotNull();
            RuleFor(x => x.Id).NotEmpty();
            RuleFor(x => x.EndpointId).NotNull();
            RuleFor(x => x.EndpointId).NotEmpty();
        }
    }
}
