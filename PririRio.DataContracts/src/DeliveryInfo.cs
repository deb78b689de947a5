/*
 * Serializable pairing of one subscription's detail with the endpoint info it belongs to.
 * EvaluationResult builds one for each subscription it includes.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [DataContract(Namespace="http://priririo.codeplex.com/")]
    public class DeliveryInfo
    {
        public DeliveryInfo(SubscriptionDetail subscriptionDetail, EndpointInfo endpointInfo)
        {
            SubscriptionDetail = subscriptionDetail;
            EndpointInfo = endpointInfo;
        }

        [DataMember]
        public SubscriptionDetail SubscriptionDetail { get; set; }

        [DataMember]
        public EndpointInfo EndpointInfo { get; set; }
    }
}
