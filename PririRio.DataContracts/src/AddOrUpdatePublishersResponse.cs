/*
 * Message contract that returns a collection of endpoint infos from an add-or-update publishers
 * call. The constructors all chain to the parameterless one, so Endpoints is never null, even when
 * no endpoints are passed.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class AddOrUpdatePublishersResponse
    {
        public AddOrUpdatePublishersResponse()
        {
            this.Endpoints = new List<EndpointInfo>();
        }

        public AddOrUpdatePublishersResponse(params EndpointInfo[] endpoints)
            : this((IEnumerable<EndpointInfo>)endpoints)
        {
        }

        public AddOrUpdatePublishersResponse(IEnumerable<EndpointInfo> endpoints)
            : this()
        {
            ((List<EndpointInfo>)this.Endpoints).AddRange(endpoints);
        }

        [MessageBodyMember]
        public ICollection<EndpointInfo> Endpoints { get; private set; }
    }
}
