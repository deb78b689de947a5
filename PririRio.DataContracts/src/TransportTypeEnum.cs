using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Type of transport: WCF or File
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public enum TransportTypeEnum
    {
        /// <summary>
        /// WCF Transport
        /// </summary>
        [EnumMember]
        WcfTransport = 0,
        /// <summary>
        /// File Transport
        /// </summary>
        [EnumMember]
        FileTransport = 1
    }
}
