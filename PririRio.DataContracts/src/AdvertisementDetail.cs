/*
 * Serializable data contract for an advertisement's Id, a paused flag, and a UTC expiry time that
 * may be absent.
 */
namespace PririRio.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an advertisement
    /// </summary>
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public class AdvertisementDetail
    {
        [DataMember]
        public string Id { get; set; }
        
        [DataMember]
        public bool Paused { get; set; }

        [DataMember]
        public DateTime? ExpiryDateTimeUtc { get; set; }
    }
}
