using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// SOAP header carrying the topic a message is published on.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class TopicHeader
    {
        public TopicHeader(TopicInfo topicInfo)
        {
            TopicInfo = topicInfo;
        }

        [DataMember]
        public TopicInfo TopicInfo { get; set; }
    }
}
