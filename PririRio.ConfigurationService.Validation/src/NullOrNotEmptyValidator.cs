/*
 * Extends FluentValidation's NotEmptyValidator so that a null property passes, while any other
 * value still goes through the base empty check.
 */
using FluentValidation.Validators;
using FluentValidation.Resources;

namespace PririRio.ConfigurationService.Validation
{
    public class NullOrNotEmptyValidator : NotEmptyValidator
    {
        public NullOrNotEmptyValidator(object defaultValueForType)
            : base(defaultValueForType)
        {
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            // For example, null is accepted here, whereas an empty string or an empty list goes on
            // to the base check and fails.
            if (context.PropertyValue == null)
            {
                return true;
            }

            return base.IsValid(context);
        }
    }
}
