/*
 * Checks that a string property compiles as an XPath expression. Null or empty values pass.
 */
using System.Xml;
using System.Xml.XPath;
using FluentValidation.Validators;

namespace PririRio.ConfigurationService.Validation
{
    public class XPathValidator : PropertyValidator
    {
        /// <summary>
        /// This static empty document only supplies a navigator for compiling. No expression is
        /// evaluated against it, and all instances share it.
        /// </summary>
        private static readonly XmlDocument xdoc = new XmlDocument();
        private static readonly XPathNavigator xnav = xdoc.CreateNavigator();

        public XPathValidator() : base("Property {PropertyName} contains invalid xpath expression!")
        {
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var reg = (string)context.PropertyValue;
            if (string.IsNullOrEmpty(reg))
                return true;

            try
            {
                // Compile parses without evaluating. A syntax error throws XPathException, which
                // is turned into a failure.
                xnav.Compile(reg);
            }
            catch (XPathException)
            {
                return false;
            }
            return true;
        }
    }
}
