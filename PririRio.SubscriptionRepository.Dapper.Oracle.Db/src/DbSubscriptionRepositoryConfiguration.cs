using System.Configuration;
using PririRio.DataContracts;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Dapper.Oracle.Db
{
    public class DbSubscriptionRepositoryConfiguration : IDbSubscriptionRepositoryConfiguration
    {
        public DbSubscriptionRepositoryConfiguration()
        {
            // If no "PririRioOracleDb" entry is configured, the indexer returns null and this
            // constructor throws.
            this.ConnectionString = ConfigurationManager.ConnectionStrings["PririRioOracleDb"].ConnectionString;
        }

        public string ConnectionString { get; private set; }
    }
}
