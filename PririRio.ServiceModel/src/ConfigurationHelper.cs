using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace PririRio.ServiceModel
{
    /// <summary>
    /// Reads the system.serviceModel services section of the application configuration.
    /// </summary>
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Joins the base address and the relative address with one slash, keeping the base
        /// address's path; an absolute address is taken as it is. Null when no Uri can be made.
        /// </summary>
        public static Uri GetUri(Uri baseAddress, string relativeAddress)
        {
            Uri uri;
            var address = relativeAddress.Contains("://")
                ? relativeAddress
                : baseAddress.ToString().TrimEnd('/') + "/" + relativeAddress.TrimStart('/');
            Uri.TryCreate(address, UriKind.Absolute, out uri);
            return uri;
        }

        /// <summary>
        /// The configured service element named after TService's full name, or null.
        /// </summary>
        public static ServiceElement GetServiceElement<TService>()
        {
            return GetServiceElement(typeof(TService).FullName);
        }

        /// <summary>
        /// The base addresses configured for the service, keyed by scheme.
        /// </summary>
        public static UriSchemeKeyedCollection GetBaseAddresses(string serviceName)
        {
            var baseAddresses = new UriSchemeKeyedCollection();
            var serviceElement = GetServiceElement(serviceName);
            if (serviceElement != null)
            {
                foreach (BaseAddressElement baseAddressElement in serviceElement.Host.BaseAddresses)
                {
                    baseAddresses.Add(new Uri(baseAddressElement.BaseAddress));
                }
            }
            return baseAddresses;
        }

        private static ServiceElement GetServiceElement(string serviceName)
        {
            var section = ConfigurationManager.GetSection("system.serviceModel/services") as ServicesSection;
            if (section == null)
            {
                return null;
            }
            return section.Services.Cast<ServiceElement>().FirstOrDefault(se => se.Name == serviceName);
        }
    }
}
