using System.Configuration;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Db
{
    public class DbSubscriptionRepositoryConfiguration : IDbSubscriptionRepositoryConfiguration
    {
        public DbSubscriptionRepositoryConfiguration()
        {
            // The lookup happens once, at construction. If no "PririRioDb" entry exists, the
            // indexer returns null and this line throws.
            ConnectionString = ConfigurationManager.ConnectionStrings["PririRioDb"].ConnectionString;
        }

        public string ConnectionString { get; private set; }
    }
}
