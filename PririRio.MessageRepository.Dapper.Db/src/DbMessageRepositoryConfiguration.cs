using System.Configuration;
using PririRio.MessageRepository.Interfaces;

namespace PririRio.MessageRepository.Db
{
    public class DbMessageRepositoryConfiguration : IDbMessageRepositoryConfiguration
    {
        public DbMessageRepositoryConfiguration()
        {
            // Read once at construction; a missing "PririRioDb" entry makes the indexer return null
            // and this line throws.
            ConnectionString = ConfigurationManager.ConnectionStrings["PririRioDb"].ConnectionString;
        }

        public string ConnectionString { get; private set; }
    }
}
