/*
 * Message contracts for removing publishers. RemovePublishersRequest carries a list of publisher
 * Ids. CreateRemovePublishersRequest derives a new request holding only the Ids that toExclude
 * lacks. RemoveAllPublishersRequest has no body and is told apart by its own wrapper namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class RemovePublishersRequest
    {
        public RemovePublishersRequest()
        {
            this.PublisherIds = new List<string>();
        }

        public RemovePublishersRequest(string publisherId)
            : this()
        {
            this.PublisherIds.Add(publisherId);
        }

        public RemovePublishersRequest(IEnumerable<string> publisherIds)
            : this()
        {
            foreach (var pi in publisherIds)
                this.PublisherIds.Add(pi);
        }

        [MessageBodyMember]
        public ICollection<string> PublisherIds { get; private set; }

        public RemovePublishersRequest CreateRemovePublishersRequest(PublisherConfiguration toExclude)
        {
            // The constructor enumerates the filter at once, so the result reflects toExclude at
            // this call. For example, with Ids P1 and P2 and P2 in toExclude, the result holds P1.
            var removePublishersRequest = new RemovePublishersRequest(this.PublisherIds.Where(pi => !toExclude.EvaluationElementDictionary.ContainsKey(pi)));

            return removePublishersRequest;
        }
    }

    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/configurationservice/RemoveAllPublishers/")]
    public class RemoveAllPublishersRequest
    {
    }
}
