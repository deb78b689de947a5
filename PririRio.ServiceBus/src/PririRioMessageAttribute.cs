/*
 * Finds classes marked with this attribute across assemblies and returns each attribute with its
 * Action filled in and its marked type recorded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PririRio.ServiceBus
{
    /// <summary>
    /// Together with the inherit flag in ScanType, subclasses of a marked class are reported too,
    /// each under its own type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
    public class PririRioMessageAttribute : Attribute
    {
        /// <summary>
        /// Set only by ScanType, so it stays null on attributes read any other way.
        /// </summary>
        private Type _appliedToType;

        public string DefaultTopic { get; set; }

        /// <summary>
        /// Defaults to the full name of the type the attribute is applied to if not specified.
        /// </summary>
        public string Action { get; set; }

        public bool IsResponse { get; set; }

        /// <summary>
        /// Lazy: types are scanned only as the caller iterates, and unmarked types are skipped.
        /// </summary>
        public static IEnumerable<PririRioMessageAttribute> ScanAssemblies(IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    var messageAttribute = ScanType(type);
                    if (messageAttribute != null)
                    {
                        yield return messageAttribute;
                    }
                }
            }
        }

        public static PririRioMessageAttribute ScanType(Type type)
        {
            var attributes = type.GetCustomAttributes(typeof(PririRioMessageAttribute), true);
            // Any count other than one, including zero, returns null.
            if (attributes == null || attributes.Length != 1)
            {
                return null;
            }

            var messageAttribute = attributes[0] as PririRioMessageAttribute;
            // For class Foo in namespace A.B with no Action, Action becomes "A.B.Foo".
            if (string.IsNullOrEmpty(messageAttribute.Action))
            {
                messageAttribute.Action = type.FullName;
            }
            messageAttribute._appliedToType = type;

            return messageAttribute;
        }

        public Type AppliedToType
        {
            get
            {
                return _appliedToType;
            }
        }
    }
}
