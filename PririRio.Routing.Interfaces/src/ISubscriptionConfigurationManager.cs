/*
 * Exposes subscriber and publisher configurations in two read-only pairs, static and non-static,
 * plus an event raised when the subscription configurations change.
 */
using PririRio.DataContracts;

using System;

namespace PririRio.Routing.Interfaces {
	public interface ISubscriptionConfigurationManager {
		SubscriberConfiguration StaticSubscriberConfiguration { get; }
		PublisherConfiguration StaticPublisherConfiguration { get; }

		SubscriberConfiguration SubscriberConfiguration { get; }
		PublisherConfiguration PublisherConfiguration { get; }

		// raised when our subscription configurations change
		event EventHandler<SubscriptionConfigurationChangedEventArgs> OnSubscriptionConfigurationChanged;
	}
}
