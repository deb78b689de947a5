using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio topic declaration.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class TopicInfo
    {
        /// <summary>
        /// Initializes.
        /// </summary>
        public TopicInfo()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public TopicInfo(string name)
        {
            Name = name;
        }

        #region Properties

        /// <summary>
        /// Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        #endregion
    }

    /// <summary>
    /// Collection of PririRio topics.
    /// </summary>
    [CollectionDataContract(Namespace = StringConstants.PririRioNamespace)]
    public class TopicInfoCollection : Collection<TopicInfo>
    {
        /// <summary>
        /// Get TopicInfo by name.
        /// </summary>
        public TopicInfo this[string name]
        {
            get
            {
                // Case-insensitive, first match wins; duplicate names differing only in case hide
                // the later ones.
                return this.FirstOrDefault(ti => StringComparer.InvariantCultureIgnoreCase.Compare(ti.Name, name) == 0);
            }
        }
    }
}
