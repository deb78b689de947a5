/*
 * Rejects an AddOrUpdatePublishersRequest whose Publishers is null or empty, then runs
 * PublisherInfoValidator on each element; a null list fails both the NotNull and NotEmpty rules.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class AddOrUpdatePublishersRequestValidator : AbstractValidator<AddOrUpdatePublishersRequest>
    {
        public AddOrUpdatePublishersRequestValidator()
        {
            this.RuleFor(x => x.Publishers)
                .NotNull();

            this.RuleFor(x => x.Publishers)
                .NotEmpty();

            this.RuleForEach(x => x.Publishers)
                .SetValidator(new PublisherInfoValidator());
        }
    }
}
