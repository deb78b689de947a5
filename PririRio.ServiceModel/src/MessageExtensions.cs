using System;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Linq;

namespace PririRio.ServiceModel
{
    public static class MessageExtensions
    {
        private const string WsAddressing10Namespace = "http://www.w3.org/2005/08/addressing";
        private const string WsAddressingAugust2004Namespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing";

        /// <summary>
        /// Builds a new message in the given version addressed to the given Uri, with the source's
        /// action, body and headers. The source's addressing headers (MessageID, RelatesTo,
        /// ReplyTo...) are not carried over. The body is read from the source, so the source must
        /// stay open while the new message is used and cannot be read again.
        /// </summary>
        public static Message MarshalMessage(this Message source, Uri to, MessageVersion version)
        {
            var message = source.IsEmpty
                ? Message.CreateMessage(version, source.Headers.Action)
                : Message.CreateMessage(version, source.Headers.Action, source.GetReaderAtBodyContents());
            for (var i = 0; i < source.Headers.Count; i++)
            {
                var header = source.Headers[i];
                if (header.Namespace == WsAddressing10Namespace || header.Namespace == WsAddressingAugust2004Namespace)
                {
                    continue;
                }
                if (source.Version.Equals(version))
                {
                    message.Headers.CopyHeaderFrom(source.Headers, i);
                }
                else
                {
                    message.Headers.Add(new CopiedHeader(XElement.Load(source.Headers.GetReaderAtHeader(i)), header.MustUnderstand));
                }
            }
            if (version.Addressing != AddressingVersion.None)
            {
                message.Headers.To = to;
            }
            return message;
        }

        /// <summary>
        /// A header taken from a message of another version: its namespace declarations and content
        /// are written again under the new envelope.
        /// </summary>
        private class CopiedHeader : MessageHeader
        {
            private readonly XElement _element;
            private readonly bool _mustUnderstand;

            public CopiedHeader(XElement element, bool mustUnderstand)
            {
                _element = element;
                _mustUnderstand = mustUnderstand;
            }

            public override string Name { get { return _element.Name.LocalName; } }

            public override string Namespace { get { return _element.Name.NamespaceName; } }

            public override bool MustUnderstand { get { return _mustUnderstand; } }

            protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                foreach (var attribute in _element.Attributes())
                {
                    if (attribute.IsNamespaceDeclaration && attribute.Name.Namespace != XNamespace.None)
                    {
                        writer.WriteAttributeString("xmlns", attribute.Name.LocalName, null, attribute.Value);
                    }
                }
                foreach (var node in _element.Nodes())
                {
                    node.WriteTo(writer);
                }
            }
        }
    }
}
