/*
 * Validates an add-or-update subscribers request. Subscribers must be non-null and non-empty, and
 * each subscriber goes through SubscriberValidator, which then checks its endpoints and
 * subscriptions.
 */
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;

namespace PririRio.ConfigurationService.Validation
{
    public class AddOrUpdateClientSubscribersRequestValidator : AbstractValidator<AddOrUpdateClientSubscribersRequest>
    {
        public AddOrUpdateClientSubscribersRequestValidator()
        {
            RuleFor(x => x.Subscribers).NotNull();
            RuleFor(x => x.Subscribers).NotEmpty();
            RuleForEach(x => x.Subscribers).SetValidator(new SubscriberValidator());
        }
    }
}
