/*
 * Defines the serializable shapes shared by evaluation elements. Detail holds the flat fields of
 * one item, such as parent Id, endpoint Id, pause flag, expiry and pipeline Ids. EvaluationElement
 * keeps namespace, filter, endpoint and pipeline infos in case-insensitive dictionaries keyed by
 * prefix or Id. The generic subclass adds an InfoDictionary of infos that each wrap a Detail. Init
 * and the OnDeserialized hooks make every dictionary exist both after construction and after the
 * data contract serializer fills an object, because that serializer does not run constructors.
 */
using PririRio.Logging.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public abstract class Detail
    {
        protected Detail()
        {
        }

        /// <summary>
        /// Paused defaults to false, and a null expiry means the item does not expire;
        /// EvaluationResult only excludes items whose expiry has a value.
        /// </summary>
        protected Detail(string parentId, string id, string name, string endpointId, bool persistent, bool paused = false, DateTime? expiryDateTimeUtc = null, string requestPipelineId = null, string responsePipelineId = null)
        {
            ParentId = parentId;
            Id = id;
            Name = name;
            EndpointId = endpointId;
            Persistent = persistent;
            Paused = paused;
            ExpiryDateTimeUtc = expiryDateTimeUtc;
            RequestPipelineId = requestPipelineId;
            ResponsePipelineId = responsePipelineId;
        }

        /// <summary>
        /// EvaluationResult uses a subscription detail's ParentId as the subscriber key when
        /// grouping deliveries.
        /// </summary>
        [DataMember]
        public string ParentId { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string EndpointId { get; set; }

        [DataMember]
        public bool Persistent { get; set; }

        [DataMember]
        public bool Paused { get; set; }

        /// <summary>
        /// EvaluationResult treats a value at or before the current UTC time as expired, so it
        /// drops that subscription.
        /// </summary>
        [DataMember]
        public DateTime? ExpiryDateTimeUtc { get; set; }

        [DataMember]
        public string RequestPipelineId { get; set; }

        [DataMember]
        public string ResponsePipelineId { get; set; }
    }

    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public abstract class EvaluationElement : IEvaluationElement
    {
        /// <summary>
        /// Init runs here so the dictionaries exist before a derived constructor or the Add methods
        /// touch them.
        /// </summary>
        protected EvaluationElement()
        {
            Init();
        }

        /// <summary>
        /// Chaining to this() creates the dictionaries first. Entries then go in with Add, so a
        /// repeated prefix or Id in one sequence, ignoring case, throws. A null sequence leaves its
        /// dictionary empty.
        /// </summary>
        protected EvaluationElement(string id, bool isStatic, IEnumerable<NamespaceInfo> namespaceInfos = null, IEnumerable<FilterInfo> filterInfos = null, IEnumerable<EndpointInfo> endpointInfos = null, IEnumerable<PipelineInfo> pipelineInfos = null, DateTime? modificationDateTimeUtc = null) : this()
        {
            Id = id;
            IsStatic = isStatic;

            // With no value given the time stays null.
            if (modificationDateTimeUtc != null)
                ModificationDateTimeUtc = modificationDateTimeUtc.Value;

            if (namespaceInfos != null)
            {
                foreach (var ni in namespaceInfos)
                    this.NamespaceInfoDictionary.Add(ni.Prefix, ni);
            }

            if (filterInfos != null)
            {
                foreach (var fi in filterInfos)
                    this.FilterInfoDictionary.Add(fi.Id, fi);
            }

            if (endpointInfos != null)
            {
                foreach (var ei in endpointInfos)
                    this.EndpointInfoDictionary.Add(ei.Id, ei);
            }

            if (pipelineInfos != null)
            {
                foreach (var pi in pipelineInfos)
                    this.PipelineInfoDictionary.Add(pi.Id, pi);
            }
        }

        /// <summary>
        /// Deserialization skips constructors, so without this hook a dictionary absent from the
        /// message would stay null and later lookups would throw. The generic subclass has its own
        /// hook for InfoDictionary.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            Init();
        }

        /// <summary>
        /// Only null dictionaries are replaced, so dictionaries read from a message keep their
        /// entries.
        /// </summary>
        void Init()
        {
            if (NamespaceInfoDictionary == null)
                NamespaceInfoDictionary = new CaseInsensitiveStringDictionary<NamespaceInfo>();

            if (FilterInfoDictionary == null)
                FilterInfoDictionary = new CaseInsensitiveStringDictionary<FilterInfo>();

            if (EndpointInfoDictionary == null)
                EndpointInfoDictionary = new CaseInsensitiveStringDictionary<EndpointInfo>();

            if (PipelineInfoDictionary == null)
                PipelineInfoDictionary = new CaseInsensitiveStringDictionary<PipelineInfo>();
        }

        public void AddEndpointInfos(IEnumerable<EndpointInfo> endpointInfos)
        {
            // Unlike the constructor, existing Ids are skipped rather than throwing, so the first
            // entry wins. For example, with Ep1 present, adding EP1 and Ep2 adds only Ep2.
            foreach (var ei in endpointInfos)
                if (!EndpointInfoDictionary.ContainsKey(ei.Id))
                    EndpointInfoDictionary.Add(ei.Id, ei);
        }

        public void AddEndpointInfos(params EndpointInfo[] endpointInfos)
        {
            // The cast selects the sequence overload; without it the array would bind back to this
            // params overload and recurse.
            AddEndpointInfos((IEnumerable<EndpointInfo>)endpointInfos);
        }

        public void AddFilterInfos(IEnumerable<FilterInfo> filterInfos)
        {
            foreach (var fi in filterInfos)
                if (!FilterInfoDictionary.ContainsKey(fi.Id))
                    FilterInfoDictionary.Add(fi.Id, fi);
        }

        public void AddFilterInfos(params FilterInfo[] filterInfos)
        {
            AddFilterInfos((IEnumerable<FilterInfo>)filterInfos);
        }

        public void AddPipelineInfos(IEnumerable<PipelineInfo> pipelineInfos)
        {
            foreach (var pi in pipelineInfos)
                if (!PipelineInfoDictionary.ContainsKey(pi.Id))
                    PipelineInfoDictionary.Add(pi.Id, pi);
        }

        public void AddPipelineInfos(params PipelineInfo[] pipelineInfos)
        {
            AddPipelineInfos((IEnumerable<PipelineInfo>)pipelineInfos);
        }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// The setter is private, so the flag comes only from the constructor or deserialization.
        /// The request classes leave static elements out of the configurations they build.
        /// </summary>
        [DataMember]
        public bool IsStatic { get; private set; }

        [DataMember]
        public DateTime? ModificationDateTimeUtc { get; set; }

        [DataMember]
        public CaseInsensitiveStringDictionary<NamespaceInfo> NamespaceInfoDictionary { get; set; }

        [DataMember]
        public CaseInsensitiveStringDictionary<FilterInfo> FilterInfoDictionary { get; set; }

        [DataMember]
        public CaseInsensitiveStringDictionary<EndpointInfo> EndpointInfoDictionary { get; set; }

        [DataMember]
        public CaseInsensitiveStringDictionary<PipelineInfo> PipelineInfoDictionary { get; set; }
    }

    /// <summary>
    /// Element that also holds its infos (subscriptions or receive ports), keyed case-insensitively
    /// by Id.
    /// </summary>
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public abstract class EvaluationElement<TInfo, TDetail> : EvaluationElement
        where TInfo : EvaluationElementInfoBase<TDetail>
        where TDetail : Detail
    {
        /// <summary>
        /// The base constructor runs Init first, and this then adds the info dictionary, so all
        /// five dictionaries exist.
        /// </summary>
        protected EvaluationElement()
        {
            InfoDictionary = new CaseInsensitiveStringDictionary<TInfo>();
        }

        /// <summary>
        /// The infos go in with Add, so a duplicate Id (ignoring case) throws.
        /// </summary>
        protected EvaluationElement(string id, bool isStatic, IEnumerable<NamespaceInfo> namespaceInfos = null, IEnumerable<FilterInfo> filterInfos = null, IEnumerable<EndpointInfo> endpointInfos = null, IEnumerable<PipelineInfo> pipelineInfos = null, IEnumerable<TInfo> infos = null, DateTime? modificationDateTimeUtc = null)
            : base(id, isStatic, namespaceInfos, filterInfos, endpointInfos, pipelineInfos, modificationDateTimeUtc)
        {
            InfoDictionary = new CaseInsensitiveStringDictionary<TInfo>();

            if (infos != null)
            {
                foreach (var info in infos)
                    InfoDictionary.Add(info.Id, info);
            }
        }

        /// <summary>
        /// This fills only InfoDictionary; the base class hook handles the other four dictionaries.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (InfoDictionary == null)
                InfoDictionary = new CaseInsensitiveStringDictionary<TInfo>();
        }

        [DataMember]
        public CaseInsensitiveStringDictionary<TInfo> InfoDictionary { get; set; }

        /// <summary>
        /// Removes the infos whose expiry is before utcNow.
        /// </summary>
        public abstract void PurgeExpired(DateTime utcNow);
    }
}
