using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Contains all information about a particular subscriber application..
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class SubscriberConfiguration : EvaluatorConfigurationBase<SubscriberInfo, SubscriptionInfo, SubscriptionDetail>
    {
        /// <summary>
        /// Empty constructor. Required by DataContractSerializer.
        /// </summary>
        public SubscriberConfiguration()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public SubscriberConfiguration(IEnumerable<SubscriberInfo> subscribers) : base(subscribers)
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SubscriberConfiguration(params SubscriberInfo[] subscribers) : this((IEnumerable<SubscriberInfo>)subscribers)
        {
        }
    }
}
