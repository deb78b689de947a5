/*
 * Hosts a service whose single endpoint is described by an EndpointInfo rather than by the
 * service's own configuration section. The constructor only stores its inputs; a subclass must set
 * ReceivePortBaseAddresses and then call InitializeDescription, which runs CreateDescription and
 * then ApplyConfiguration. The endpoint is built from a configured template service element, or
 * directly through the endpoint factory when there is none. With publisher info present, the
 * endpoint also gets a ReceivePortBehavior, so every received message carries that info.
 */
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using System.ServiceModel.Configuration;
using System;
using PririRio.ServiceModel;
using PririRio.Hosting.Interfaces;
using PririRio.Transport.Wcf;
using PririRio.Transport.Interfaces;
using System.ServiceModel.Description;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace PririRio.Hosting
{
    public class ReceivePortServiceHostBase<TService> : PririRioServiceHost, IReceivePortServiceHost
    {
        #region Properties

        public EndpointInfo EndpointInfo { get; private set; }

        public PublisherReceivePortInfo PublisherReceivePortInfo { get; private set; }

        public Uri ListenUri { get; private set; }

        protected IServiceEndpointFactory ServiceEndpointFactory { get; set; }

        protected ServiceElement TemplateServiceElement { get; set; }

        protected Uri[] ReceivePortBaseAddresses { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Runs before any subclass constructor body, so the factory and template are ready by the
        /// time the subclass calls InitializeDescription.
        /// </summary>
        public ReceivePortServiceHostBase(ILogger logger, EndpointInfo endpointInfo, PublisherReceivePortInfo publisherReceivePortInfo = null)
            : base(logger)
        {
            EndpointInfo = endpointInfo;
            PublisherReceivePortInfo = publisherReceivePortInfo;

            ServiceEndpointFactory = new ServiceEndpointFactory();

            TemplateServiceElement = ConfigurationHelper.GetServiceElement<TService>();
        }

        #endregion

        #region Overridden methods

        protected override ServiceDescription CreateDescription(out IDictionary<string, ContractDescription> implementedContracts)
        {
            var retVal = base.CreateDescription(out implementedContracts);

            // Contracts found on the service type are dropped; only the EndpointInfo's contract,
            // keyed by its configuration name, is offered to endpoints.
            implementedContracts.Clear();
            var contractDescription = ServiceEndpointFactory.GetContractDescription(EndpointInfo);
            implementedContracts.Add(contractDescription.ConfigurationName, contractDescription);

            return retVal;
        }

        /// <summary>
        /// Modifies the host to include behaviors that will interested in the Receive Port.
        /// </summary>
        protected override void ApplyConfiguration()
        {
            // Replaces the default step, which would read the service's own section; the endpoint
            // here comes only from the template or the factory.
            if (TemplateServiceElement != null)
            {
                ApplyConfigurationFromTemplateServiceElement();
            }
            else
            {
                // No template element provided, apply the configuration from scratch. This is the original, pre-configurable version.
                ApplyConfigurationFromScratch();
            }
            // Both paths add exactly one endpoint, so index 0 is that endpoint; with no endpoints
            // this indexing would throw.
            ListenUri = Description.Endpoints[0].ListenUri;
            // Messages received here carry their publisher and receive port (subscriber hosts have none).
            if (PublisherReceivePortInfo != null)
            {
                // Added before opening, so this behavior's ApplyDispatchBehavior runs when the
                // host builds its dispatchers.
                Description.Endpoints[0].Behaviors.Add(new ReceivePortBehavior(PublisherReceivePortInfo));
            }
        }

        /// <summary>
        /// Configures receiveport based on a template service element. This allows for much wider array of bindings to be used.
        /// </summary>
        private void ApplyConfigurationFromTemplateServiceElement()
        {
            // The factory returns an absolute URI built from EndpointInfo and the template base
            // addresses.
            var absoluteAddress = ServiceEndpointFactory.GetAbsoluteUri(EndpointInfo, ReceivePortBaseAddresses);

            // Address and contract come from EndpointInfo in every case; the template supplies
            // only binding-related settings.
            var newEndpointElement = new ServiceEndpointElement() { Address = absoluteAddress, Contract = ServiceEndpointFactory.GetContractType(EndpointInfo).FullName };
            // The template endpoint is matched by name, ignoring case, so
            // EndpointConfigurationName "TcpIn" matches an element named "tcpin"; the first match
            // wins.
            var templateEndpointElement =
                TemplateServiceElement.Endpoints.Cast<ServiceEndpointElement>().
                    FirstOrDefault(sep => StringComparer.InvariantCultureIgnoreCase.Compare(sep.Name, EndpointInfo.EndpointConfigurationName) == 0);

            if (templateEndpointElement == null)
            {
                // no endpoint template found, use binding names to construct binding.
                newEndpointElement.Binding = ServiceEndpointFactory.GetBindingConfigurationName(EndpointInfo);
            }
            else
            {
                // endpoint template found, copy configuration from template.
                newEndpointElement.Binding = templateEndpointElement.Binding;
                newEndpointElement.BehaviorConfiguration = templateEndpointElement.BehaviorConfiguration;
                newEndpointElement.BindingConfiguration = templateEndpointElement.BindingConfiguration;
                newEndpointElement.EndpointConfiguration = templateEndpointElement.EndpointConfiguration;
                newEndpointElement.Headers.Headers = templateEndpointElement.Headers.Headers;
            }

            // Only the template's name and behavior configuration are kept; its other endpoints
            // and host base addresses are not carried over, and the absolute address needs no base
            // address.
            var newServiceElement = new ServiceElement()
                                        {
                                            Name = TemplateServiceElement.Name,
                                            BehaviorConfiguration = TemplateServiceElement.BehaviorConfiguration
                                        };

            newServiceElement.Endpoints.Add(newEndpointElement);

            // Loading this element adds its single endpoint to Description in place of the
            // configuration file's section.
            LoadConfigurationSection(newServiceElement);
        }


        protected void ApplyConfigurationFromScratch()
        {
            // Security mode is fixed to None on this path, while the template path takes whatever
            // the referenced binding configuration sets.
            var serviceEndpoint = ServiceEndpointFactory.CreateDynamicServiceEndpoint(this, EndpointInfo, ReceivePortBaseAddresses, SecurityMode.None);
            Description.Endpoints.Add(serviceEndpoint);
        }

        #endregion
    }
}
