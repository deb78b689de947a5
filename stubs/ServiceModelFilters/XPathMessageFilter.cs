// Stand-in for System.ServiceModel.Dispatcher.XPathMessageFilter, whose Match throws
// NotImplementedException on Mono. Compiled into PririRio.Subscription.Evaluators, where
// MessageFilterFactory finds it before the framework type.
using System.IO;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml;
using System.Xml.XPath;

namespace PririRio.Subscription.Evaluators
{
    /// <summary>
    /// Evaluates an XPath expression on the whole envelope of a buffered copy of the message; the
    /// result counts as a match the way XPath converts it to a boolean.
    /// </summary>
    public class XPathMessageFilter : MessageFilter
    {
        private readonly XPathExpression _expression;

        public XPathMessageFilter(string xpath, XmlNamespaceManager namespaces)
        {
            _expression = XPathExpression.Compile(xpath);
            if (namespaces != null)
            {
                _expression.SetContext(namespaces);
            }
        }

        /// <summary>
        /// Mono's MessageFilterTable and StrictAndMessageFilter match on a message; its body is
        /// read here, so it cannot be read again afterwards.
        /// </summary>
        public override bool Match(Message message)
        {
            return Match(message.CreateBufferedCopy(int.MaxValue));
        }

        public override bool Match(MessageBuffer messageBuffer)
        {
            var stream = new MemoryStream();
            var message = messageBuffer.CreateMessage();
            try
            {
                using (var writer = XmlWriter.Create(stream))
                {
                    message.WriteMessage(writer);
                }
            }
            finally
            {
                message.Close();
            }
            stream.Position = 0;

            var result = new XPathDocument(stream).CreateNavigator().Evaluate(_expression);
            if (result is bool)
            {
                return (bool)result;
            }
            if (result is double)
            {
                var number = (double)result;
                return number != 0 && !double.IsNaN(number);
            }
            if (result is string)
            {
                return ((string)result).Length > 0;
            }
            return ((XPathNodeIterator)result).MoveNext();
        }
    }
}
