/*
 * Checks a publisher. It needs a non-empty Id and an Advertisements collection that is non-null
 * and non-empty, and every advertisement in it must pass ClientAdvertisementInfoValidator.
 */
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;

namespace PririRio.ConfigurationService.Validation
{
    public class PublisherValidator : AbstractValidator<Publisher>
    {
        public PublisherValidator()
        {
            RuleFor(x => x.Id).NotNull();
            RuleFor(x => x.Id).NotEmpty();
            RuleFor(x => x.Advertisements).NotNull();
            RuleFor(x => x.Advertisements).NotEmpty();
            RuleForEach(x => x.Advertisements).SetValidator(new ClientAdvertisementInfoValidator());
        }
    }
}
