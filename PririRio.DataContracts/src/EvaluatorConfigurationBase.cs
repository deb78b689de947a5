/*
 * Abstract serializable configuration holding evaluation elements in a dictionary keyed by element
 * Id, with operations over all of them. It can be deep-copied through a DataContractSerializer
 * round trip, merged with another configuration, stamped with one modification time, compared with
 * another to list the Ids that changed, purged of expired infos, and flattened into a pipeline
 * lookup. DetectChanges depends on the modification timestamps each element carries.
 */
namespace PririRio.DataContracts
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Collections.Concurrent;

    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public abstract class EvaluatorConfigurationBase<TEvaluationElement, TInfo, TDetail> : ICloneable
        where TEvaluationElement : EvaluationElement<TInfo, TDetail>
        where TInfo : EvaluationElementInfoBase<TDetail>
        where TDetail : Detail
    {
        #region Constructors

        protected EvaluatorConfigurationBase()
        {
            EvaluationElementDictionary = new CaseInsensitiveStringDictionary<TEvaluationElement>();
        }

        /// <summary>
        /// The elements go in with Add, so a duplicate Id (ignoring case) throws.
        /// </summary>
        protected EvaluatorConfigurationBase(IEnumerable<TEvaluationElement> evaluationElements) : this()
        {
            foreach (var evaluationElement in evaluationElements)
                EvaluationElementDictionary.Add(evaluationElement.Id, evaluationElement);
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public CaseInsensitiveStringDictionary<TEvaluationElement> EvaluationElementDictionary { get; set; }

        #endregion Properties

        #region Serialization Properties and Methods

        private static object _lockObject = new object();

        /// <summary>
        /// The field is static, so every instance of the same closed generic type shares one
        /// serializer. It is built from the runtime type of whichever instance reads it first.
        /// </summary>
        private static DataContractSerializer _serializer;
        private DataContractSerializer Serializer
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the serializer
                // exists, and the inner test stops two threads that both saw null from each
                // creating one.
                if (_serializer == null)
                {
                    lock (_lockObject)
                    {
                        if (_serializer == null)
                        {
                            _serializer = new DataContractSerializer(this.GetType());
                        }
                    }
                }

                return _serializer;
            }
        }

        /// <summary>
        /// Deep copy made by writing this object to memory and reading it back. Only data members
        /// survive, and the new graph is returned as object for the caller to cast.
        /// </summary>
        public object Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.WriteObject(stream, this);
                stream.Position = 0;  // rewind the stream before reading back.

                object result = this.Serializer.ReadObject(stream);  // read the contents back into memory
                return result;
            }
        }

        /// <summary>
        /// Entries from other overwrite entries with the same key and are added otherwise. Entries
        /// found only here stay. Element objects are shared with other, not copied. A null other
        /// does nothing.
        /// </summary>
        public void Merge(EvaluatorConfigurationBase<TEvaluationElement, TInfo, TDetail> other)
        {
            if (other != null)
            {
                foreach (KeyValuePair<string, TEvaluationElement> kvp in other.EvaluationElementDictionary)
                {
                    EvaluationElementDictionary[kvp.Key] = kvp.Value;
                }
            }
        }

        /// <summary>
        /// Gives every element the same timestamp, which DetectChanges later compares.
        /// </summary>
        public void SetModificationDateTime(DateTime utcNow)
        {
            foreach (KeyValuePair<string, TEvaluationElement> kvp in EvaluationElementDictionary)
            {
                kvp.Value.ModificationDateTimeUtc = utcNow;
            }
        }

        /// <summary>
        /// Lists keys found only here, keys whose time here is later than in other, and keys found
        /// only in other. Example: this {A: 10:05, B: 10:00} and other {A: 10:00, C: 9:00} yields
        /// A, B, C. A null other yields every key here.
        /// </summary>
        public IList<string> DetectChanges(EvaluatorConfigurationBase<TEvaluationElement, TInfo, TDetail> other)
        {
            List<string> changedValues = new List<string>();

            if (other == null)
            {
                changedValues.AddRange(this.EvaluationElementDictionary.Keys);
                return changedValues;
            }

            foreach (KeyValuePair<string, TEvaluationElement> kvp in this.EvaluationElementDictionary)
            {
                // A lifted < comparison is false when either side is null, hence the separate null
                // test. Equal times, or a time set only in other, count as unchanged.
                if (!other.EvaluationElementDictionary.ContainsKey(kvp.Key))
                {
                    changedValues.Add(kvp.Key);
                    continue;
                }
                else if ((other.EvaluationElementDictionary[kvp.Key].ModificationDateTimeUtc < kvp.Value.ModificationDateTimeUtc)
                    || ((other.EvaluationElementDictionary[kvp.Key].ModificationDateTimeUtc == null) && (kvp.Value.ModificationDateTimeUtc != null)))
                {
                    changedValues.Add(kvp.Key);
                    continue;
                }
            }

            // Keys present in both were judged above, so this pass adds only keys missing here and
            // none is listed twice.
            foreach (KeyValuePair<string, TEvaluationElement> kvp in other.EvaluationElementDictionary)
            {
                {
                    if (!EvaluationElementDictionary.ContainsKey(kvp.Key))
                    {
                        changedValues.Add(kvp.Key);
                        continue;
                    }
                }
            }

            return changedValues;
        }

        /// <summary>
        /// Removes from every element the infos whose expiry is before utcNow; the elements stay.
        /// </summary>
        public void PurgeExpired(DateTime utcNow)
        {
            foreach (var evaluationElement in EvaluationElementDictionary.Values)
                evaluationElement.PurgeExpired(utcNow);
        }

        /// <summary>
        /// Every element's pipelines keyed by (element Id, pipeline Id).
        /// </summary>
        public Dictionary<Tuple<string, string>, PipelineInfo> CreatePipelineInfoDictionary()
        {
            // Tuple keys compare by value and case-sensitively, so Add throws if two pipelines
            // produce the same element Id and pipeline Id.
            var pipelineInfoDictionary = new Dictionary<Tuple<string, string>, PipelineInfo>();
            foreach (var evaluationElement in EvaluationElementDictionary.Values)
            {
                foreach (var pipelineInfo in evaluationElement.PipelineInfoDictionary.Values)
                    pipelineInfoDictionary.Add(new Tuple<string, string>(evaluationElement.Id, pipelineInfo.Id), pipelineInfo);
            }
            return pipelineInfoDictionary;
        }

        #endregion Serialization Properties and Methods
    }
}
