/*
 * Requires a RemoveReceivePortsRequest to carry a non-empty PublisherId and a non-empty
 * ReceivePortIds collection; the ids inside the collection are not checked individually.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class RemoveClientReceivePortsRequestValidator : AbstractValidator<RemoveReceivePortsRequest>
    {
        public RemoveClientReceivePortsRequestValidator()
        {
            // A null PublisherId fails both this rule and the NotEmpty rule below.
            this.RuleFor(x => x.PublisherId)
                .NotNull();

            this.RuleFor(x => x.PublisherId)
                .NotEmpty();

            this.RuleFor(x => x.ReceivePortIds)
                .NotNull();

            this.RuleFor(x => x.ReceivePortIds)
                .NotEmpty();
        }
    }
}
