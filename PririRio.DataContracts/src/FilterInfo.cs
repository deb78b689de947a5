using System;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio Filter info declaration.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class FilterInfo
    {
        /// <summary>
        /// Initializes.
        /// </summary>
        public FilterInfo()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public FilterInfo(string id, FilterTypeEnum filterType, string filterData, string customTypeName = null) : this()
        {
            Id = id;
            FilterType = filterType;
            FilterData = filterData;

            // The checks run after Id, type and data are set, so a throw leaves no object behind
            // but the fields are assigned first.
            if (customTypeName != null && filterType != FilterTypeEnum.Custom)
            {
                throw new ArgumentException("Shouldn't provide a customTypeName when filterType is not Custom");
            }
            // Null and empty are both rejected for Custom; an empty name with another type passes
            // the first check and is simply not stored.
            if (filterType == FilterTypeEnum.Custom && string.IsNullOrEmpty(customTypeName))
            {
                throw new ArgumentException("Should provide a customTypeName when filterType is Custom");
            }
            if (!string.IsNullOrEmpty(customTypeName))
            {
                CustomTypeName = customTypeName;
            }
        }

        /// <summary>
        /// Initializes. To be used for two filters reference.
        /// </summary>
        public FilterInfo(string id, string filter1Id, string filter2Id, string filterData=null):
            this(id, FilterTypeEnum.And, filterData, null)
        {
            // References are not checked; both ids may be null, which HasNoFilterReference
            // reports.
            Filter1Id = filter1Id;
            Filter2Id = filter2Id;
        }

        #region Properties

        /// <summary>
        /// Filter's Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Filter's type.
        /// </summary>
        [DataMember]
        public FilterTypeEnum FilterType { get; set; }

        /// <summary>
        /// Name of the class that implements IPredicate.
        /// </summary>
        [DataMember]
        public string CustomTypeName { get; set; }

        /// <summary>
        /// And filter's first predicate.
        /// </summary>
        [DataMember]
        public string Filter1Id { get; set; }

        /// <summary>
        /// And filter's second predicate.
        /// </summary>
        [DataMember]
        public string Filter2Id { get; set; }

        /// <summary>
        /// Filter data.
        /// </summary>
        [DataMember]
        public string FilterData { get; set; }

        /// <summary>
        /// Returns <c>true</c> when no Filter references were setted.
        /// </summary>
        public bool HasNoFilterReference
        {
            get
            {
                // Empty strings count as absent, same as null.
                return string.IsNullOrEmpty(Filter1Id) && string.IsNullOrEmpty(Filter2Id);
            }
        }

        /// <summary>
        /// Returns <c>true</c> when at least one Filter reference was setted.
        /// </summary>
        public bool HasOneFilterReference
        {
            get
            {
                // True when either reference is set, so it is also true when both are;
                // HasTwoFilterReference is the stricter test.
                return (!string.IsNullOrEmpty(Filter1Id) || !string.IsNullOrEmpty(Filter2Id));
            }
        }

        /// <summary>
        /// Returns <c>true</c> when two Filter references were setted.
        /// </summary>
        public bool HasTwoFilterReference
        {
            get
            {
                return (!string.IsNullOrEmpty(Filter1Id) && !string.IsNullOrEmpty(Filter2Id));
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Normalizes the filter according to its type.
        /// </summary>
        public void Normalize()
        {
            // Every case is currently empty, so calling Normalize leaves the filter unchanged for
            // every type.
            switch (FilterType)
            {
                case FilterTypeEnum.Action:
                    break;
                case FilterTypeEnum.EndpointAddress:
                    break;
                case FilterTypeEnum.PrefixEndpointAddress:
                    break;
                case FilterTypeEnum.And:
                    break;
                case FilterTypeEnum.Custom:
                    break;
                case FilterTypeEnum.EndpointName:
                    break;
                case FilterTypeEnum.MatchAll:
                    break;
                case FilterTypeEnum.XPath:
                    break;
                case FilterTypeEnum.Topic:
                    break;
            }
        }
        #endregion

    }
}
