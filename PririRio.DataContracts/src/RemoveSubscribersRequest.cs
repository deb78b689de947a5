/*
 * Message contracts for removing subscribers. RemoveSubscribersRequest holds a list of subscriber
 * Ids, and CreateRemoveSubscribersRequest copies it, leaving out the Ids that are keys of
 * toExclude. RemoveAllSubscribersRequest is an empty body told apart by its own wrapper namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class RemoveSubscribersRequest
    {
        public RemoveSubscribersRequest()
        {
            this.SubscriberIds = new List<string>();
        }

        public RemoveSubscribersRequest(string subscriberId)
            : this()
        {
            this.SubscriberIds.Add(subscriberId);
        }

        public RemoveSubscribersRequest(IEnumerable<string> subscriberIds)
            : this()
        {
            ((List<string>)this.SubscriberIds).AddRange(subscriberIds);
        }

        [MessageBodyMember]
        public ICollection<string> SubscriberIds { get; private set; }

        public RemoveSubscribersRequest CreateRemoveSubscribersRequest(SubscriberConfiguration toExclude)
        {
            // The Where is consumed by the constructor right away. For example, Ids S1 and S2 with
            // S1 in toExclude give a request holding only S2.
            var removeSubscribersRequest = new RemoveSubscribersRequest(this.SubscriberIds.Where(si => !toExclude.EvaluationElementDictionary.ContainsKey(si)));

            return removeSubscribersRequest;
        }
    }

    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/configurationservice/RemoveAllSubscribers/")]
    public class RemoveAllSubscribersRequest
    {
    }
}
