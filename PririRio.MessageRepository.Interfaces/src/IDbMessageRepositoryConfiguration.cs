/*
 * Exposes the read-only connection string that a database-backed message repository needs.
 */
namespace PririRio.MessageRepository.Interfaces
{
	public interface IDbMessageRepositoryConfiguration
	{
		string ConnectionString { get; }
	}
}
