/*
 * Rejects a RemoveSubscribersRequest whose SubscriberIds is null or empty, without checking
 * individual ids; a null value fails both rules.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class RemoveSubscribersRequestValidator : AbstractValidator<RemoveSubscribersRequest>
    {
        public RemoveSubscribersRequestValidator()
        {
            this.RuleFor(x => x.SubscriberIds)
                .NotNull();

            this.RuleFor(x => x.SubscriberIds)
                .NotEmpty();
        }
    }
}
