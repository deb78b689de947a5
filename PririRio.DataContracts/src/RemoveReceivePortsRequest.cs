/*
 * Carries one publisher Id and the receive port Ids to remove under it. The private constructors
 * create the list and set the publisher, so the public ones only add one Id or a sequence. There
 * is therefore no public way to build a request with no receive port Ids.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class RemoveReceivePortsRequest
    {
        RemoveReceivePortsRequest()
        {
            this.ReceivePortIds = new List<string>();
        }

        /// <summary>
        /// This is private, so each public constructor must name at least a publisher and a receive
        /// port source.
        /// </summary>
        RemoveReceivePortsRequest(string publisherId)
            : this()
        {
            this.PublisherId = publisherId;
        }

        public RemoveReceivePortsRequest(string publisherId, string receivePortId)
            : this(publisherId)
        {
            this.ReceivePortIds.Add(receivePortId);
        }

        public RemoveReceivePortsRequest(string publisherId, IEnumerable<string> receivePortIds)
            : this(publisherId)
        {
            ((List<string>)this.ReceivePortIds).AddRange(receivePortIds);
        }

        [MessageBodyMember]
        public string PublisherId { get; set; }

        [MessageBodyMember]
        public ICollection<string> ReceivePortIds { get; private set; }
    }
}
