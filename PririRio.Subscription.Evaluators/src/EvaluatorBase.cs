/*
 * Keeps one message filter table per configured evaluation element, held in a concurrent
 * dictionary keyed the same way as the configuration's element dictionary. Initialize stores the
 * configuration and then refreshes the tables. The refresh first drops tables whose keys are no
 * longer in the configuration, then rebuilds each element's table in parallel. Initialize
 * therefore has to run before any evaluation that reads the tables. Calling it again with a new
 * configuration reconciles the existing tables rather than starting from an empty dictionary.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Threading.Tasks;
using System.Xml;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.ServiceModel;
using PririRio.Subscription.Interfaces;

namespace PririRio.Subscription.Evaluators
{
    public abstract partial class EvaluatorBase<TConfiguration, TEvaluationElement, TInfo, TDetail> : IEvaluator<TConfiguration>
        where TConfiguration : EvaluatorConfigurationBase<TEvaluationElement, TInfo, TDetail>
        where TEvaluationElement : EvaluationElement<TInfo, TDetail>
        where TInfo : EvaluationElementInfoBase<TDetail>
        where TDetail : Detail
    {
        protected abstract string LogIdentifier { get; }

        protected EvaluatorBase(ILogger logger, IMessageFilterFactory messageFilterFactory)
        {
            Logger = logger;
            MessageFilterFactory = messageFilterFactory;
            MessageFilterTableDictionary = new ConcurrentDictionary<string, MessageFilterTableEx<IList<TInfo>>>();
        }

        private ILogger Logger { get; set; }

        private IMessageFilterFactory MessageFilterFactory { get; set; }

        private TConfiguration Configuration { get; set; }

        private ConcurrentDictionary<string, MessageFilterTableEx<IList<TInfo>>> MessageFilterTableDictionary { get; set; }

        /// <summary>
        /// Each call replaces the stored configuration before refreshing, so the refresh always
        /// works against the latest configuration.
        /// </summary>
        public virtual void Initialize(TConfiguration configuration)
        {
            Configuration = configuration;

            RefreshMessageFilterTables();
        }

        private void RefreshMessageFilterTables()
        {
            #region Removed MessageFilterTables for subscribers no longer in the configuration

            // The keys are copied to an array first, so the loop walks a fixed set while entries
            // are removed.
            foreach (var key in MessageFilterTableDictionary.Keys.ToArray())
            {
                if (!Configuration.EvaluationElementDictionary.ContainsKey(key)) // This means the subscriber has been removed
                {
                    MessageFilterTableEx<IList<TInfo>> removal = null;
                    MessageFilterTableDictionary.TryRemove(key, out removal);
                }
            }
            #endregion
            
            // Elements are rebuilt concurrently, and the dictionary is a concurrent one to match
            // that. No rebuild order among elements can be relied on.
            Parallel.ForEach(
                Configuration.EvaluationElementDictionary.Values,
                ee => RefreshMessageFilterTable(ee)
            );
        }



        private XmlNamespaceManager CreateXmlNamespaceManager(IEnumerable<NamespaceInfo> namespaces)
        {
            // XPathMessageContext is the XmlNamespaceManager subclass that message XPath filters
            // use. An empty namespace list returns it with only its built-in bindings.
            XmlNamespaceManager namespaceManager = new XPathMessageContext();

            foreach (NamespaceInfo nsInfo in namespaces)
            {
                namespaceManager.AddNamespace(nsInfo.Prefix, nsInfo.Namespace);
            }

            return (namespaceManager);
        }
    }
}
