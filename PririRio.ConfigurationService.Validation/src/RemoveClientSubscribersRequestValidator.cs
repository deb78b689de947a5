/*
 * Validates a request to remove subscribers. SubscriberIds must be non-null and non-empty; the ids
 * inside it are not inspected.
 */
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;


namespace PririRio.ConfigurationService.Validation
{
    public class RemoveClientSubscribersRequestValidator:AbstractValidator<RemoveClientSubscribersRequest>
    {
        public RemoveClientSubscribersRequestValidator()
        {
            RuleFor(x => x.SubscriberIds).NotNull();
            RuleFor(x=>x.SubscriberIds).NotEmpty();
        }
    }
}
