/*
 * Creates a self-hosted dynamic WCF host for service type TService for each receive port it is
 * given, passing along the logger supplied at construction together with the port's details.
 */
using PririRio.DataContracts;
using PririRio.Hosting.Interfaces;
using PririRio.Logging.Interfaces;
using System;
using System.ServiceModel;

namespace PririRio.Hosting
{
    public class SelfHostedServiceHostFactory<TService> : IReceivePortServiceHostFactory
    {
        public SelfHostedServiceHostFactory(ILogger logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; set; }

        public ServiceHostBase CreateServiceHost(ReceivePortInfo receivePortInfo, Uri[] baseAddresses)
        {
            var serviceHost = new SelfHostedDynamicServiceHost<TService>(Logger, receivePortInfo);

            return serviceHost;
        }
    }
}
