/*
 * Requires a RemoveSubscriptionsRequest to carry a non-empty SubscriberId and a non-empty
 * SubscriptionIds collection; the ids inside the collection are not checked individually.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class RemoveClientSubscriptionsRequestValidator : AbstractValidator<RemoveSubscriptionsRequest>
    {
        public RemoveClientSubscriptionsRequestValidator()
        {
            // A null SubscriberId fails both this rule and the NotEmpty rule below.
            this.RuleFor(x => x.SubscriberId)
                .NotNull();

            this.RuleFor(x => x.SubscriberId)
                .NotEmpty();

            this.RuleFor(x => x.SubscriptionIds)
                .NotNull();

            this.RuleFor(x => x.SubscriptionIds)
                .NotEmpty();
        }
    }
}
