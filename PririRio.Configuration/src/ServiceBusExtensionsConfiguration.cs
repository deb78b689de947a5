/*
 * Exposes the folder settings of the extensions element through the interface. It reads
 * ServiceBusConfigurationSection.Instance on every access, so the values reflect the latest
 * Refresh, and it returns null when the section has no Extensions object.
 */
namespace PririRio.Configuration
{
    public class ServiceBusExtensionsConfiguration: Interfaces.IServiceBusExtensionsConfiguration
    {
        public string ContentFolder 
        { 
            get 
            {
                if (ServiceBusConfigurationSection.Instance.Extensions != null)
                {
                    return ServiceBusConfigurationSection.Instance.Extensions.ContentFolder;
                }
                else
                {
                    return null;
                }
            }
        }

 
        public string CustomAssemblyFolder 
        { 
            get
            {
                if (ServiceBusConfigurationSection.Instance.Extensions != null)
                {
                    // The interface's CustomAssemblyFolder maps to the element's plural
                    // CustomAssembliesFolder property.
                    return ServiceBusConfigurationSection.Instance.Extensions.CustomAssembliesFolder;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
