/*
 * Wraps one publisher configuration in a serializable data-contract message under the shared
 * namespace.
 */
using System.Runtime.Serialization;
using PririRio.DataContracts;

namespace PririRio.SubscriptionRepository.Interfaces
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class AddOrUpdatePublisherConfigurationRequest
    {
        /// <summary>
        /// Stores the argument without checking it, so a null configuration is accepted.
        /// </summary>
        public AddOrUpdatePublisherConfigurationRequest(PublisherConfiguration publisherConfiguration)
        {
            this.PublisherConfiguration = publisherConfiguration;
        }

        [DataMember]
        public PublisherConfiguration PublisherConfiguration { get; set; }
    }
}
