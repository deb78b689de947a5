/*
 * Declares a callback with the void, object-state shape that timer callbacks take.
 */
namespace PririRio.Routing.Interfaces {
	public interface IWithTimerCallback {
		void ExecuteTimerCallback(object state);
	}
}
