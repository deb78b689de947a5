/*
 * Hosts a SubscriberService singleton as a receive port. The constructor logs the endpoint
 * address, then copies the base addresses configured on the template service element into
 * ReceivePortBaseAddresses. Finally it initializes the host description with an empty address
 * collection.
 */
namespace PririRio.ServiceBus
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Configuration;
    using System.Transactions;

    using PririRio.Configuration;
    using PririRio.DataContracts;
    using PririRio.Hosting;
    using PririRio.Logging.Interfaces;

    /// <summary>
    /// SubscriberServiceHost
    /// </summary>
    public class SubscriberServiceHost : ReceivePortServiceHostBase<SubscriberService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriberServiceHost"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="singletonInstance">The singleton instance.</param>
        /// <param name="endpointInfo">The endpoint information.</param>
        public SubscriberServiceHost(ILogger logger, SubscriberService singletonInstance, EndpointInfo endpointInfo)
            : base(logger, endpointInfo)
        {
            Logger.LogInfo(MethodBase.GetCurrentMethod(), "Creating SubscriberServiceHost on original address {0}", endpointInfo.Address);
            var baseAddresses = new UriSchemeKeyedCollection();
            foreach (BaseAddressElement baseAddress in TemplateServiceElement.Host.BaseAddresses)
            {
                // The collection is keyed by URI scheme, so two configured base addresses with the
                // same scheme make Add throw. A relative address string makes the Uri constructor
                // throw.
                baseAddresses.Add(new Uri(baseAddress.BaseAddress));
            }

            ReceivePortBaseAddresses = baseAddresses.ToArray();

            // The configured base addresses are not passed here; the description gets an empty
            // collection.
            InitializeDescription(singletonInstance, new UriSchemeKeyedCollection());
        }
    }
}
