/*
 * Holds XML prefix-to-namespace pairs as serializable data and turns a collection of them into a
 * namespace manager for XPath work. The collection's string indexer finds an entry by prefix,
 * ignoring case under the invariant culture. GetXmlNamespaceManager registers every pair, in
 * collection order, on a new XPathMessageContext, so the result can resolve those prefixes in
 * XPath expressions evaluated against WCF messages.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio namespace declaration.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class NamespaceInfo
    {
        /// <summary>
        /// Initializes.
        /// </summary>
        public NamespaceInfo()
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public NamespaceInfo(string prefix, string nameSpace) : this()
        {
            Prefix = prefix;
            Namespace = nameSpace;
        }

        #region Properties

        /// <summary>
        /// Prefix.
        /// </summary>
        [DataMember]
        public string Prefix { get; set; }

        /// <summary>
        /// Namespace.
        /// </summary>
        [DataMember]
        public string Namespace { get; set; }

        #endregion
    }

    /// <summary>
    /// Collection of PririRio namespaces.
    /// </summary>
    [CollectionDataContract(Namespace = StringConstants.PririRioNamespace)]
    public class NamespaceInfoCollection : Collection<NamespaceInfo>
    {
        /// <summary>
        /// Get NamespaceInfo by prefix.
        /// </summary>
        public NamespaceInfo this[string prefix]
        {
            get
            {
                // Linear scan that returns the first match, or null when none matches; with
                // prefixes differing only in case, such as "a" and "A", the earlier entry wins.
                return this.FirstOrDefault(ni => StringComparer.InvariantCultureIgnoreCase.Compare(ni.Prefix, prefix) == 0);
            }
        }

        /// <summary>
        /// Gets XmlNamespaceManager.
        /// </summary>
        public XmlNamespaceManager GetXmlNamespaceManager()
        {
            // XPathMessageContext is an XmlNamespaceManager, the context type WCF uses for XPath
            // message filters.
            XmlNamespaceManager xmlns = new XPathMessageContext();
            foreach (var nsInfo in this)
            {
                // A null Prefix or Namespace makes AddNamespace throw ArgumentNullException.
                xmlns.AddNamespace(nsInfo.Prefix, nsInfo.Namespace);
            }
            return xmlns;
        }
    }
}
