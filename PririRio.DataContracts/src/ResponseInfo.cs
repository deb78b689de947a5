using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.Xml;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio ResponseInfo declaration.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class ResponseInfo
    {
        /// <summary>
        /// 4 MB: 1024 * 1024 * 4 = 4,194,304 bytes.
        /// </summary>
        private const int DefaultBufferSize = 1024*1024*4;

        /// <summary>
        /// DataContractSerializer does not call this constructor, so a deserialized BufferSize
        /// comes from the data, and is 0 if the member is missing.
        /// </summary>
        private ResponseInfo()
        {
            BufferSize = DefaultBufferSize; 
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public ResponseInfo(string id, string responseAction, string responseXml, int bufferSize = DefaultBufferSize)
        {
            Id = id;
            ResponseAction = responseAction;
            ResponseXml = responseXml;
            BufferSize = bufferSize;
        }

        #region Properties

        /// <summary>
        /// ResponseInfo's Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Response action.
        /// </summary>
        [DataMember]
        public string ResponseAction { get; set; }

        /// <summary>
        /// Response xml.
        /// </summary>
        [DataMember]
        public string ResponseXml { get; set; }

        /// <summary>
        /// Buffer size for this message. This option is used only with request/response pattern.
        /// </summary>
        [DataMember]
        public int BufferSize { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Create MessageBuffer for specified message version.
        /// </summary>
        public MessageBuffer CreateResponseBuffer(MessageVersion messageVersion)
        {
            // The XmlReader must be consumed before it is disposed, which is why the buffered copy
            // is made inside both using blocks.
            using (var sw = new StringReader(ResponseXml))
            {
                using (var xmlReader = XmlReader.Create(sw))
                {
                    var message = Message.CreateMessage(messageVersion, ResponseAction, xmlReader);
                    // CreateBufferedCopy reads the message once; bodies larger than BufferSize
                    // bytes make it throw.
                    return message.CreateBufferedCopy(BufferSize);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Collection of PririRio.ResponseInfo.
    /// </summary>
    [CollectionDataContract(Namespace = StringConstants.PririRioNamespace)]
    public class ResponseInfoCollection : Collection<ResponseInfo>
    {
        /// <summary>
        /// Get ResponseInfo by id.
        /// </summary>
        public ResponseInfo this[string id]
        {
            get
            {
                // Case-insensitive, first match wins.
                return this.FirstOrDefault(ri => StringComparer.InvariantCultureIgnoreCase.Compare(ri.Id, id) == 0);
            }
        }
    }
}
