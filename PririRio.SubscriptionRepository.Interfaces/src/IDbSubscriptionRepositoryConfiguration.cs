namespace PririRio.SubscriptionRepository.Interfaces
{
    /// <summary>
    /// Gives the database subscription repository its connection string.
    /// </summary>
    public interface IDbSubscriptionRepositoryConfiguration
    {
        string ConnectionString { get; }
    }
}
