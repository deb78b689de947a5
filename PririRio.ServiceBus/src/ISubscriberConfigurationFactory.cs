/*
 * Declares a factory contract that produces a subscriber configuration object.
 */
namespace PririRio.ServiceBus
{
	public interface ISubscriberConfigurationFactory
	{
		SubscriberConfiguration CreateSubscriberConfiguration();
	}
}
