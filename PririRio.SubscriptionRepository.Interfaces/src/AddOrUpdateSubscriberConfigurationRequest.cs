/*
 * Wraps one subscriber configuration in a serializable data-contract message under the shared
 * namespace.
 */
using System.Runtime.Serialization;
using PririRio.DataContracts;

namespace PririRio.SubscriptionRepository.Interfaces
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class AddOrUpdateSubscriberConfigurationRequest
    {
        /// <summary>
        /// Stores the argument without checking it, so a null configuration is accepted.
        /// </summary>
        public AddOrUpdateSubscriberConfigurationRequest(SubscriberConfiguration subscriberConfiguration)
        {
            this.SubscriberConfiguration = subscriberConfiguration;
        }

        [DataMember]
        public SubscriberConfiguration SubscriberConfiguration { get; set; }
    }
}
