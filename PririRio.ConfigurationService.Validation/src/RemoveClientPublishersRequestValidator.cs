/*
 * Rejects a RemovePublishersRequest whose PublisherIds is null or empty; the individual ids in the
 * collection are not checked.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class RemoveClientPublishersRequestValidator : AbstractValidator<RemovePublishersRequest>
    {
        public RemoveClientPublishersRequestValidator()
        {
            // A null list fails both this rule and the NotEmpty rule below.
            this.RuleFor(x => x.PublisherIds)
                .NotNull();

            this.RuleFor(x => x.PublisherIds)
                .NotEmpty();
        }
    }
}
