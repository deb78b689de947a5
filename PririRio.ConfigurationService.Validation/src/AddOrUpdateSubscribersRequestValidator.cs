/*
 * Rejects an AddOrUpdateSubscribersRequest whose Subscribers is null or empty, then runs
 * SubscriberInfoValidator on each element; a null list fails both the NotNull and NotEmpty rules.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class AddOrUpdateSubscribersRequestValidator : AbstractValidator<AddOrUpdateSubscribersRequest>
    {
        public AddOrUpdateSubscribersRequestValidator()
        {
            this.RuleFor(x => x.Subscribers)
                .NotNull();

            this.RuleFor(x => x.Subscribers)
                .NotEmpty();

            this.RuleForEach(x => x.Subscribers)
                .SetValidator(new SubscriberInfoValidator());
        }
    }
}
