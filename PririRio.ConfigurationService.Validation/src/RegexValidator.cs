/*
 * Checks that a string property holds a pattern the .NET Regex class can parse. Null or empty
 * values pass, so other rules must require a value if one is needed.
 */
using System;
using FluentValidation.Validators;
using System.Text.RegularExpressions;

namespace PririRio.ConfigurationService.Validation
{
    public class RegexValidator : PropertyValidator
    {
        public RegexValidator() : base("Property {PropertyName} contains invalid regular expression!")
        {
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var reg = (string)context.PropertyValue;
            if (string.IsNullOrEmpty(reg))
                return true;

            try
            {
                // Building the Regex parses the pattern. A parse error throws ArgumentException,
                // which is turned into a failure.
                var regex = new Regex(reg);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return true;
        }
    }
}
