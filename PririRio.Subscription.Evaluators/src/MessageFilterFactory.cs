/*
 * Turns a FilterInfo description into a WCF MessageFilter by switching on its filter type. Most
 * types map directly onto a built-in filter built from FilterData. And filters are built
 * recursively: their two child ids are looked up in the supplied filters dictionary and each child
 * is created in turn. Custom filters are created by reflection from a type name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Xml;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Messages.Interfaces;
using PririRio.Subscription.Interfaces;

namespace PririRio.Subscription.Evaluators
{
    public class MessageFilterFactory : IMessageFilterFactory
    {
        public MessageFilterFactory(ILogger logger)
        {
            Logger = logger;    
        }

        private ILogger Logger { get; set; }

        /// <summary>
        /// The filters dictionary is only read for And filters. A child id it does not contain
        /// throws KeyNotFoundException.
        /// </summary>
        public MessageFilter CreateMessageFilter(FilterInfo filterInfo, XmlNamespaceManager xmlNamespaces, IDictionary<string, FilterInfo> filters)
        {
            switch (filterInfo.FilterType)
            {
                case FilterTypeEnum.Action:
                    return new WildCardActionMessageFilter(filterInfo.FilterData);

                case FilterTypeEnum.EndpointAddress:
                    // The false argument makes the address comparison ignore the host name.
                    return new EndpointAddressMessageFilter(new EndpointAddress(filterInfo.FilterData), false);

                case FilterTypeEnum.PrefixEndpointAddress:
                    return new PrefixEndpointAddressMessageFilter(new EndpointAddress(filterInfo.FilterData), false);

                case FilterTypeEnum.And:
                    // Each child goes back through this method, so a child can itself be an And
                    // filter. The two children are combined in a StrictAndMessageFilter.
                    MessageFilter and1 = CreateMessageFilter(filters[filterInfo.Filter1Id], xmlNamespaces, filters);
                    MessageFilter and2 = CreateMessageFilter(filters[filterInfo.Filter2Id], xmlNamespaces, filters);
                    return new StrictAndMessageFilter(and1, and2);

                case FilterTypeEnum.Custom:
                    return CreateCustomFilter(filterInfo.CustomTypeName, filterInfo.FilterData);

                case FilterTypeEnum.EndpointName:
                    return new EndpointNameMessageFilter(filterInfo.FilterData);

                case FilterTypeEnum.MatchAll:
                    return new MatchAllMessageFilter();

                case FilterTypeEnum.XPath:
                    return new XPathMessageFilter(filterInfo.FilterData, xmlNamespaces);

                // Topic filters produce no MessageFilter and return null; TopicEvaluator matches
                // them separately against topic names.
                case FilterTypeEnum.Topic:
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Ignoring Filter with type Topic.");
                    return null;

                default:
                    throw new ArgumentException("Invalid FilterType");
            }
        }

        /// <summary>
        /// Throws ArgumentException when the type name is null or empty.
        /// </summary>
        public MessageFilter CreateCustomFilter(string customType, string filterData)
        {
            if (string.IsNullOrEmpty(customType))
            {
                throw new ArgumentException("customType");
            }

            // The true flag makes an unknown type name throw instead of returning null. The type
            // needs a constructor that accepts the single filterData string.
            return (MessageFilter)(Activator.CreateInstance(Type.GetType(customType,true),filterData));
        }
    }
}
