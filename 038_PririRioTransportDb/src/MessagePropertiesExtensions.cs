namespace PririRio.Transport.Db
{
    using System.ServiceModel.Channels;

    /// <summary>
    /// GetReceiveAddress, which MessageRepositoryHelper calls: the address the message came in on (its Via), or null.
    /// </summary>
    internal static class MessagePropertiesExtensions
    {
        public static string GetReceiveAddress(this MessageProperties properties)
        {
            return null == properties.Via ? null : properties.Via.ToString();
        }
    }
}
