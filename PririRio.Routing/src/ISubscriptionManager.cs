namespace PririRio.Routing.Interfaces
{
    /// <summary>
    /// The subscription manager as the container hands it out; its configuration operations are
    /// reached through IConfigurationService, which the implementation also provides.
    /// </summary>
    public interface ISubscriptionManager
    {
    }
}
