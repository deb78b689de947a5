using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Contains all information about the publisher applications.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class PublisherConfiguration : EvaluatorConfigurationBase<PublisherInfo, ReceivePortInfo, ReceivePortDetail>
    {
        /// <summary>
        /// Empty constructor. Required by DataContractSerializer.
        /// </summary>
        public PublisherConfiguration()
        {
        }

        /// <summary>
        /// Finds a receive port by its publisher's Id and its own; false when either is missing.
        /// </summary>
        public bool TryFindReceivePortInfo(string publisherId, string receivePortId, out ReceivePortInfo receivePortInfo)
        {
            PublisherInfo publisherInfo;
            receivePortInfo = null;
            return EvaluationElementDictionary.TryGetValue(publisherId, out publisherInfo)
                && publisherInfo.InfoDictionary.TryGetValue(receivePortId, out receivePortInfo);
        }
    }
}
