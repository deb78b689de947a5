/*
 * Adapts a callback that expects one type into a callback that accepts another. Each converter
 * stores the target Action and exposes ResponseCallback for the input type.
 * MessageToXmlReaderActionConverter passes on a reader over a WCF Message body.
 * MessageActionConverter and XmlReaderActionConverter deserialize their input with
 * DataContractSerializer before invoking the stored action. ActionConverter<TIn> drops its input
 * and calls a parameterless action.
 */
using System;
using System.Xml;
using System.ServiceModel.Channels;
using System.Runtime.Serialization;

namespace PririRio.ServiceBus {
    public abstract class ActionConverterBase<TIn, TOut> {
        public ActionConverterBase(Action<TOut> outAction) {
            OriginalResponseCallback = outAction;
        }

        public abstract void ResponseCallback(TIn input);
        protected Action<TOut> OriginalResponseCallback { get; set; }
    }

    public class MessageToXmlReaderActionConverter : ActionConverterBase<Message, XmlReader> {

        public MessageToXmlReaderActionConverter(Action<XmlReader> outAction)
            : base(outAction) { }

        public override void ResponseCallback(Message message) {
            // The reader comes from the message itself, so the callback reads the body directly
            // from this Message.
            var reader = message.GetReaderAtBodyContents();
            OriginalResponseCallback(reader);
        }
    }

    public class ActionConverter<TIn> {
        public ActionConverter(Action outAction) {
            OriginalResponseCallback = outAction;
        }

        protected Action OriginalResponseCallback { get; set; }

        /// <summary>
        /// The input is deliberately unused; only the completion is forwarded.
        /// </summary>
        public void ResponseCallback(TIn input) {
            OriginalResponseCallback();
        }
    }

    public class MessageActionConverter<T> : ActionConverterBase<Message, T> where T : class {

        public MessageActionConverter(Action<T> outAction)
            : base(outAction) { }

        public override void ResponseCallback(Message message) {
            var dco = new DataContractSerializer(typeof(T));
            // The "as T" cast yields null instead of throwing when the deserialized object is not
            // a T, so the callback can receive null.
            var result = dco.ReadObject(message.GetReaderAtBodyContents()) as T;
            OriginalResponseCallback(result);
        }
    }

    public class XmlReaderActionConverter<T> : ActionConverterBase<XmlReader, T> where T : class {

        public XmlReaderActionConverter(Action<T> outAction)
            : base(outAction) { }

        public override void ResponseCallback(XmlReader xmlReader) {
            var dco = new DataContractSerializer(typeof(T));
            var result = dco.ReadObject(xmlReader) as T;
            OriginalResponseCallback(result);
        }
    }
}
