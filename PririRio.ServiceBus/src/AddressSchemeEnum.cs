/*
 * Lists URI address schemes. Each member carries a Description giving its lowercase scheme text,
 * such as "net.tcp" for NETTCP, because dotted names cannot be C# identifiers.
 */
using System.ComponentModel;

namespace PririRio.ServiceBus
{
    public enum AddressSchemeEnum
    {
        [Description("ssb")]
        SSB = 0,
        [Description("file")]
        FILE = 1,
        [Description("ftp")]
        FTP = 2,
        [Description("gopher")]
        GOPHER = 3,
        [Description("http")]
        HTTP = 4,
        [Description("https")]
        HTTPS = 5,
        [Description("ldap")]
        LDAP = 6,
        [Description("mailto")]
        MAILTO = 7,
        /// <summary>
        /// The description text, not the member name, matches the keys in
        /// AddressSchemeToEndpointNameMap, so "net.msmq" finds a value and "NETMSMQ" does not.
        /// </summary>
        [Description("net.msmq")]
        NETMSMQ = 8,
        [Description("net.pipe")]
        NETPIPE = 9,
        [Description("net.tcp")]
        NETTCP = 10,
        [Description("news")]
        NEWS = 11,
        [Description("nntp")]
        NNTP = 12,
        [Description("telnet")]
        TELNET = 13,
        [Description("uuid")]
        UUID = 14
    }
}
