/*
 * Adds a NullOrNotEmpty rule-builder method that attaches NullOrNotEmptyValidator, passing
 * default(TProperty) so that a value equal to the type's default, such as 0 for int, fails.
 */
using FluentValidation;
using FluentValidation.Validators;

namespace PririRio.ConfigurationService.Validation
{
    public static class CustomValidatorExtensions
    {
        public static IRuleBuilderOptions<T, TProperty> NullOrNotEmpty<T, TProperty>(this IRuleBuilder<T, TProperty> ruleBuilder)
        {
            return ruleBuilder.SetValidator(new NullOrNotEmptyValidator(default(TProperty)));
        }
    }
}
