/*
 * Requires a subscription to have a Detail, checked by SubscriptionDetailValidator, and at least
 * one filter id. Null and empty FilterIds report the same message.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class SubscriptionInfoValidator : AbstractValidator<SubscriptionInfo>
    {
        public SubscriptionInfoValidator()
        {
            RuleFor(x => x.Detail).NotNull();
            RuleFor(x => x.Detail).SetValidator(new SubscriptionDetailValidator());
            RuleFor(x => x.FilterIds).NotNull().WithMessage("At least one FilterId must be specified.");
            RuleFor(x => x.FilterIds).NotEmpty().WithMessage("At least one FilterId must be specified.");
        }
    }
}
