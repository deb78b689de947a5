using System;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio receive port declaration.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class ReceivePortDetail : Detail
    {
        private ReceivePortDetail()
        {
        }

        /// <summary>
        /// Initializes. A receive port is never persistent.
        /// </summary>
        public ReceivePortDetail(string parentId, string id, string name, string endpointId, bool paused = false, DateTime? expiryDateTimeUtc = null, string requestPipelineId = null, string responsePipelineId = null)
            : base(parentId, id, name, endpointId, false, paused, expiryDateTimeUtc, requestPipelineId, responsePipelineId)
        {
        }
    }

    /// <summary>
    /// A receive port of a publisher, with the response it answers with.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class ReceivePortInfo : EvaluationElementInfoBase<ReceivePortDetail>
    {
        private ReceivePortInfo()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public ReceivePortInfo(PublisherInfo publisherInfo, ReceivePortDetail detail, string responseId = null, bool generateDefaultResponse = false)
            : base(detail)
        {
            PublisherInfo = publisherInfo;
            ResponseId = responseId;
            GenerateDefaultResponse = generateDefaultResponse;
        }

        /// <summary>
        /// Not serialized; PublisherInfo sets it again after deserialization.
        /// </summary>
        [IgnoreDataMember]
        public PublisherInfo PublisherInfo { get; set; }

        [DataMember]
        public string ResponseId { get; set; }

        [DataMember]
        public bool GenerateDefaultResponse { get; set; }

        /// <summary>
        /// The publisher's endpoint named by Detail.EndpointId, or null when there is none.
        /// </summary>
        public EndpointInfo ReceiveEndpointInfo
        {
            get
            {
                EndpointInfo endpointInfo = null;
                if (!string.IsNullOrEmpty(Detail.EndpointId))
                    PublisherInfo.EndpointInfoDictionary.TryGetValue(Detail.EndpointId, out endpointInfo);
                return endpointInfo;
            }
        }

        public PublisherReceivePortInfo GetPublisherReceivePortInfo()
        {
            return new PublisherReceivePortInfo(PublisherInfo.Id, Id);
        }

        public override string ToString()
        {
            return string.Format("PublisherId: {0}; ReceivePortId: {1}", PublisherInfo == null ? null : PublisherInfo.Id, Id);
        }
    }

    /// <summary>
    /// Names the publisher and receive port a message arrived through.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class PublisherReceivePortInfo
    {
        public PublisherReceivePortInfo(string publisherId, string receivePortId)
        {
            PublisherId = publisherId;
            ReceivePortId = receivePortId;
        }

        [DataMember]
        public string PublisherId { get; set; }

        [DataMember]
        public string ReceivePortId { get; set; }
    }
}
