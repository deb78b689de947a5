// Stand-in for the TypeConverter that .NET's System.ServiceModel attaches to MessageVersion and Mono lacks:
// converts a string naming a MessageVersion (Soap11, Soap12WSAddressing10, None, Default, ... or the text
// MessageVersion.ToString() gives) to that MessageVersion.
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Channels;

namespace System.ServiceModel.Configuration
{
    /// <summary>
    /// This stub converts only from a string and adds no ConvertTo, so a MessageVersion written
    /// back out gives its ToString text and not a name such as Soap12WSAddressing10, as .NET's
    /// converter does.
    /// </summary>
    public class MessageVersionConverter : TypeConverter
    {
        private static readonly Tuple<string, MessageVersion>[] Versions =
        {
            Tuple.Create("Soap11WSAddressing10", MessageVersion.Soap11WSAddressing10),
            Tuple.Create("Soap12WSAddressing10", MessageVersion.Soap12WSAddressing10),
            Tuple.Create("Soap11WSAddressingAugust2004", MessageVersion.Soap11WSAddressingAugust2004),
            Tuple.Create("Soap12WSAddressingAugust2004", MessageVersion.Soap12WSAddressingAugust2004),
            Tuple.Create("Soap11", MessageVersion.Soap11),
            Tuple.Create("Soap12", MessageVersion.Soap12),
            Tuple.Create("None", MessageVersion.None),
            Tuple.Create("Default", MessageVersion.Default),
        };

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            var match = Versions.FirstOrDefault(v => v.Item1 == text || v.Item2.ToString() == text);
            if (match == null)
            {
                throw new ArgumentException(string.Format("'{0}' names no MessageVersion.", text), "value");
            }
            return match.Item2;
        }
    }
}
