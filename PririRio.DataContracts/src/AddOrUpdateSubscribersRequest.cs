/*
 * Carries subscriber infos in a WCF message body for an add-or-update call. The private
 * parameterless constructor creates the list. The public ones add one subscriber, a sequence, or
 * all values of a configuration's dictionary. CreateSubscriberConfiguration copies the batch into
 * a new SubscriberConfiguration, skipping the entries the caller already has.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.DataContracts
{
    [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
    public class AddOrUpdateSubscribersRequest
    {
        AddOrUpdateSubscribersRequest()
        {
            this.Subscribers = new List<SubscriberInfo>();
        }

        /// <summary>
        /// The single-subscriber form adds through ICollection.Add, so no cast to List is needed.
        /// </summary>
        public AddOrUpdateSubscribersRequest(SubscriberInfo subscriber) : this() { this.Subscribers.Add(subscriber); }

        public AddOrUpdateSubscribersRequest(IEnumerable<SubscriberInfo> subscribers)
            : this()
        {
            ((List<SubscriberInfo>)this.Subscribers).AddRange(subscribers);
        }

        public AddOrUpdateSubscribersRequest(SubscriberConfiguration subscriberConfiguration)
            : this()
        {
            ((List<SubscriberInfo>)this.Subscribers).AddRange(subscriberConfiguration.EvaluationElementDictionary.Values);
        }

        [MessageBodyMember]
        public ICollection<SubscriberInfo> Subscribers { get; private set; }

        public SubscriberConfiguration CreateSubscriberConfiguration(SubscriberConfiguration toExclude)
        {
            var subscriberConfiguration = new SubscriberConfiguration();

            foreach (var si in Subscribers)
                if (!toExclude.EvaluationElementDictionary.ContainsKey(si.Id) && si.IsStatic == false)
                    subscriberConfiguration.EvaluationElementDictionary.Add(si.Id, si);

            return subscriberConfiguration;
        }
    }
}
