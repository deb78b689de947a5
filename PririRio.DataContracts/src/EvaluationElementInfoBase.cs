/*
 * Serializable base for an info that wraps a Detail together with a list of filter Ids. Id is read
 * through from Detail.Id and is not serialized itself. The AddFilterIds overloads append ids given
 * either as FilterInfo objects or as plain strings. The params forms cast their arrays to a
 * sequence so they reach the enumerable overloads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    [DataContract(Namespace = "http://priririo.codeplex.com/")]
    public abstract class EvaluationElementInfoBase<TDetail> : IEvaluationElementInfoBase where TDetail : Detail
    {
        protected EvaluationElementInfoBase() { }

        protected EvaluationElementInfoBase(TDetail detail, IEnumerable<string> filterIds = null)
        {
            Detail = detail;

            // The list is created here and not in the parameterless constructor. The AddFilterIds
            // casts to List rely on it.
            FilterIds = new List<string>();

            if (filterIds != null)
                ((List<string>)FilterIds).AddRange(filterIds);
        }

        [DataMember]
        public TDetail Detail { get; set; }

        /// <summary>
        /// This reads Detail on every call, so Detail must be set before Id is used.
        /// </summary>
        [IgnoreDataMember]
        public string Id { get { return Detail.Id; } }

        [DataMember]
        public IEnumerable<string> FilterIds { get; private set; }

        public void AddFilterIds(IEnumerable<FilterInfo> filterInfos)
        {
            ((List<string>)FilterIds).AddRange(filterInfos.Select(fi => fi.Id));
        }

        public void AddFilterIds(params FilterInfo[] filterInfos)
        {
            AddFilterIds((IEnumerable<FilterInfo>)filterInfos);
        }

        public void AddFilterIds(IEnumerable<string> filterIds)
        {
            ((List<string>)FilterIds).AddRange(filterIds);
        }

        public void AddFilterIds(params string[] filterIds)
        {
            AddFilterIds((IEnumerable<string>)filterIds);
        }
    }
}
