/*
 * Message contract whose only body member is one subscriber Id string.
 */
using System.ServiceModel;

namespace PririRio.DataContracts.ConfigurationService
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class GetSubscriberRequest
    {
        [MessageBodyMember]
        public string SubscriberId { get; set; }
    }
}
