using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class PublisherInfoValidator : AbstractValidator<PublisherInfo>
    {
        public PublisherInfoValidator()
        {
            this.RuleFor(x => x.Id)
                .NotNull();

            this.RuleFor(x => x.Id)
                .NotEmpty();

            // Each publisher must carry at least one receive port entry.
            this.RuleFor(x => x.InfoDictionary)
                .NotNull();

            this.RuleFor(x => x.InfoDictionary)
                .NotEmpty();

            // Only the dictionary values are checked; the keys are not checked. A null dictionary
            // is reported by the NotNull rule above.
            this.RuleForEach(x => x.InfoDictionary.Values)
                .SetValidator(new ReceivePortInfoValidator())
                .When(x => x.InfoDictionary != null);
        }
    }
}
