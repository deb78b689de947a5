/*
 * Declares bulk enable and disable calls for a set of publishers.
 */
namespace PririRio.Routing.Interfaces {
	public interface IPublisherManager {
		void EnableAll();
		void DisableAll();
	}
}
