/*
 * Carries a batch of publisher infos in a WCF message body for an add-or-update call. Every
 * constructor chains to the private parameterless one, which creates the list, and then fills it
 * from an array, a sequence or a configuration's dictionary values. CreatePublisherConfiguration
 * turns the batch into a new PublisherConfiguration, leaving out some entries.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class AddOrUpdatePublishersRequest
    {
        AddOrUpdatePublishersRequest()
        {
            this.Publishers = new List<PublisherInfo>();
        }

        public AddOrUpdatePublishersRequest(params PublisherInfo[] publishers) : this((IEnumerable<PublisherInfo>)publishers) { }

        public AddOrUpdatePublishersRequest(IEnumerable<PublisherInfo> publishers)
            : this()
        {
            ((List<PublisherInfo>)this.Publishers).AddRange(publishers);
        }

        public AddOrUpdatePublishersRequest(PublisherConfiguration publisherConfiguration)
            : this()
        {
            ((List<PublisherInfo>)this.Publishers).AddRange(publisherConfiguration.EvaluationElementDictionary.Values);
        }

        [MessageBodyMember]
        public ICollection<PublisherInfo> Publishers { get; private set; }

        public PublisherConfiguration CreatePublisherConfiguration(PublisherConfiguration toExclude)
        {
            var publisherConfiguration = new PublisherConfiguration();

            foreach (var pi in Publishers)
                if (!toExclude.EvaluationElementDictionary.ContainsKey(pi.Id) && pi.IsStatic == false)
                    publisherConfiguration.EvaluationElementDictionary.Add(pi.Id, pi);

            return publisherConfiguration;
        }
    }
}
