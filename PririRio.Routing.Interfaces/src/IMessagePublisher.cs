/*
 * Declares a publisher that can be switched on and off.
 */
namespace PririRio.Routing.Interfaces {
	public interface IMessagePublisher {
		void Enable();
		void Disable();
	}
}
