/*
 * Carries a subscriber and publisher configuration pair as event data.
 */
using PririRio.DataContracts;

using System;

namespace PririRio.Routing.Interfaces {
	public class SubscriptionConfigurationChangedEventArgs : EventArgs {
		public SubscriptionConfigurationChangedEventArgs(SubscriberConfiguration sc, PublisherConfiguration pc){
			SubscriberConfiguration = sc;
			PublisherConfiguration = pc;
		}
		/// <summary>
		/// Private setters mean only the constructor assigns these; null arguments are stored as
		/// given.
		/// </summary>
		public SubscriberConfiguration SubscriberConfiguration { get; private set; }
		public PublisherConfiguration PublisherConfiguration { get; private set; }
	}
}
