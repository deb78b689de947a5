/*
 * Validates an add-or-update publishers request. Publishers must be non-null and non-empty, and
 * each publisher goes through PublisherValidator, which then checks its advertisements.
 */
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;

namespace PririRio.ConfigurationService.Validation
{
    public class AddOrUpdateClientPublishersRequestValidator : AbstractValidator<AddOrUpdateClientPublishersRequest>
    {
        public AddOrUpdateClientPublishersRequestValidator()
        {
            RuleFor(x => x.Publishers).NotNull();
            RuleFor(x => x.Publishers).NotEmpty();
            RuleForEach(x => x.Publishers).SetValidator(new PublisherValidator());
        }
    }
}
