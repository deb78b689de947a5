using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using System.Xml;
using PririRio.DataContracts;

namespace PririRio.Subscription.Interfaces
{
    /// <summary>
    ///     Factory to generate a message filter from a filter info.
    /// </summary>
    public interface IMessageFilterFactory
    {
        /// <summary>
        ///     Creates a message filter from a filter info.
        /// </summary>
        /// <param name="filterInfo">
        ///     Filter info to create the message filter from.
        /// </param>
        /// <param name="xmlNamespaces">
        ///     Xml Namespaces used in evaluating the criteria.
        /// </param>
        /// <param name="filters">
        ///     Dictionary of filters.
        /// </param>
        /// <returns>
        ///     Generated message filter from a filter info.
        /// </returns>
        MessageFilter CreateMessageFilter(
            FilterInfo filterInfo,
            XmlNamespaceManager xmlNamespaces,
            IDictionary<string, FilterInfo> filters);
    }
}
