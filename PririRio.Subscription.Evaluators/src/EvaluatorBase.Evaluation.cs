using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Channels;
using PririRio.DataContracts;
using PririRio.Messages.Interfaces;

namespace PririRio.Subscription.Evaluators
{
    public abstract partial class EvaluatorBase<TConfiguration, TEvaluationElement, TInfo, TDetail>
    {
        /// <summary>
        /// Builds one table per evaluation element: each filter maps to the infos that name it.
        /// A table newer than the element's modification time is kept.
        /// </summary>
        private void RefreshMessageFilterTable(TEvaluationElement evaluationElement)
        {
            MessageFilterTableEx<IList<TInfo>> existing;
            if (MessageFilterTableDictionary.TryGetValue(evaluationElement.Id, out existing)
                && existing.Timestamp >= evaluationElement.ModificationDateTimeUtc)
            {
                return;
            }

            var table = new MessageFilterTableEx<IList<TInfo>>(DateTime.UtcNow);
            var xmlNamespaceManager = CreateXmlNamespaceManager(evaluationElement.NamespaceInfoDictionary.Values);
            foreach (var filterInfo in evaluationElement.FilterInfoDictionary.Values)
            {
                IList<TInfo> infos = evaluationElement.InfoDictionary.Values.Where(i => i.FilterIds.Contains(filterInfo.Id)).ToList();
                if (infos.Count == 0)
                {
                    continue;
                }
                var messageFilter = MessageFilterFactory.CreateMessageFilter(filterInfo, xmlNamespaceManager, evaluationElement.FilterInfoDictionary);
                if (messageFilter != null)
                {
                    table.Add(messageFilter, infos);
                }
            }

            Logger.LogDebug(MethodBase.GetCurrentMethod(), "{0}: built {1} filters for {2}.", LogIdentifier, table.Count, evaluationElement.Id);
            MessageFilterTableDictionary[evaluationElement.Id] = table;
        }

        /// <summary>
        /// Adds the infos of every matching filter to the result. Each filter matches its own copy
        /// of the message (Mono's table would hand one copy to all filters of a table).
        /// </summary>
        public virtual void Evaluate(IMessage messageWrapper, EvaluationResult evaluationResult)
        {
            var messageBuffer = messageWrapper.MessageBuffer;
            foreach (var table in MessageFilterTableDictionary.Values.ToArray())
            {
                var matches = table.Where(entry => entry.Key.Match(messageBuffer)).SelectMany(entry => entry.Value);
                evaluationResult.Add(matches.Cast<IEvaluationElementInfoBase>().ToList());
            }
        }
    }
}
