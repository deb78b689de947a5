using System.Configuration;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Db
{
    public class DbSubscriptionRepositoryConfiguration : IDbSubscriptionRepositoryConfiguration
    {
        public DbSubscriptionRepositoryConfiguration()
        {
            // Read once at construction from the "PririRioDb" entry; without that entry the indexer
            // yields null and construction throws.
            this.ConnectionString = ConfigurationManager.ConnectionStrings["PririRioDb"].ConnectionString;
        }

        public string ConnectionString
        {
            get;
            private set;
        }
    }
}
