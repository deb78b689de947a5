/*
 * Validates a ReceivePortInfo by requiring a non-null Detail and passing it to
 * ReceivePortDetailValidator, which requires a non-empty Id; PublisherInfoValidator applies this
 * to every InfoDictionary value.
 */
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    internal class ReceivePortInfoValidator : AbstractValidator<ReceivePortInfo>
    {
        public ReceivePortInfoValidator()
        {
            this.RuleFor(x => x.Detail)
                .NotNull();

            this.RuleFor(x => x.Detail)
                .SetValidator(new ReceivePortDetailValidator());
        }
    }

    public class ReceivePortDetailValidator : AbstractValidator<ReceivePortDetail>
    {
        public ReceivePortDetailValidator()
        {
            this.RuleFor(x => x.Id)
                .NotNull();

            this.RuleFor(x => x.Id)
                .NotEmpty();
        }
    }
}
