/*
 * Holds a static lookup from URI scheme text to the endpoint kind used for that scheme; the static
 * constructor fills it once, before the class is first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace PririRio.ServiceBus
{
    public static class AddressSchemeToEndpointNameMap
    {
        public static readonly IDictionary<string,EndpointNameEnum> Map;
        static AddressSchemeToEndpointNameMap()
        {
            // The default comparer makes keys case-sensitive, so "HTTP" finds nothing; schemes
            // without an entry, such as ftp or mailto, make the indexer throw
            // KeyNotFoundException.
            Map = new Dictionary<string,EndpointNameEnum>();

            // http and https share BasicHttpEndpoint, so the value alone cannot tell which scheme
            // was used.
            Map.Add("http", EndpointNameEnum.BasicHttpEndpoint);
            Map.Add("https", EndpointNameEnum.BasicHttpEndpoint);
            Map.Add("ssb", EndpointNameEnum.SsbEndpoint);
            Map.Add("net.msmq", EndpointNameEnum.NetMsmqEndpoint);
            Map.Add("net.pipe", EndpointNameEnum.NetNamedPipeEndpoint);
            Map.Add("net.tcp", EndpointNameEnum.NetTcpEndpoint);
        }

        private static string GetEnumDescription(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
            
    }
}
