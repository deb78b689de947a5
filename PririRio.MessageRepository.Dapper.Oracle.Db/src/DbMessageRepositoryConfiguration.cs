using PririRio.MessageRepository.Interfaces;
using System.Configuration;

namespace PririRio.MessageRepository.Dapper.Oracle.Db
{
    /// <summary>
    /// DbMessageRepository Configuration
    /// </summary>
    public class DbMessageRepositoryConfiguration :IDbMessageRepositoryConfiguration
    {
        /// <summary>
        /// DbMessageRepository initialisation
        /// </summary>
        public DbMessageRepositoryConfiguration()
        {
            // The connection string is read once, at construction; if the "PririRioOracleDb" entry
            // is missing, the indexer returns null and this line throws.
            ConnectionString = ConfigurationManager.ConnectionStrings["PririRioOracleDb"].ConnectionString;
        }

        /// <summary>
        /// Only the constructor sets this value.
        /// </summary>
        public string ConnectionString { get; private set; }
    }
}
