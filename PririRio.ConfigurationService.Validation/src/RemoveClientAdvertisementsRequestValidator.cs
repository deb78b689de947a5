/*
 * Validates a request to remove advertisements. PublisherId must be non-null and non-empty, and
 * AdvertisementIds must be a non-null, non-empty collection; the individual ids are not checked.
 */
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;


namespace PririRio.ConfigurationService.Validation
{
    public class RemoveClientAdvertisementsRequestValidator : AbstractValidator<RemoveClientAdvertisementsRequest>
    {
        public RemoveClientAdvertisementsRequestValidator()
        {
            RuleFor(x => x.PublisherId).NotNull();
            RuleFor(x => x.PublisherId).NotEmpty();
            RuleFor(x => x.AdvertisementIds).NotNull();
            RuleFor(x => x.AdvertisementIds).NotEmpty();
        }
    }
}
