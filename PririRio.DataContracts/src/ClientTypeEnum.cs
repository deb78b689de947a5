using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Type of Client: Subscriber or Publisher
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum ClientTypeEnum
    {
        /// <summary>
        /// Subscriber
        /// </summary>
        [EnumMember]
        Subscriber = 0,
        /// <summary>
        /// Publisher
        /// </summary>
        [EnumMember]
        Publisher = 1
    }
}
