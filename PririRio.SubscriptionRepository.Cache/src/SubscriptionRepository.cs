/*
 * Keeps one subscriber configuration and one publisher configuration as single named cache items,
 * each read from the cache manager, changed in memory and written back with Add. Adds, updates and
 * partial removals hold one shared lock so their read-modify-write steps do not interleave. The
 * Get methods read without the lock and take it only for the in-place purge. A TimeToLiveSecs of
 * zero or less stores an item without the expiry argument; the RemoveAll methods drop a whole item
 * without locking.
 */
using PririRio.CacheManager.Interfaces;
using PririRio.CacheItemConfiguration;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.SubscriptionRepository.Interfaces;

namespace PririRio.SubscriptionRepository.Cache
{
	public class SubscriptionRepository : ISubscriptionRepository
	{
		/// <summary>
		/// One lock guards both items, so a subscriber update also blocks publisher updates and
		/// purges.
		/// </summary>
		private readonly object _lockObject = new object();
		
		public SubscriptionRepository( ILogger logger, ICacheManager cacheManager, ICacheItemConfiguration publisherCacheItemConfiguration, ICacheItemConfiguration subscriberCacheItemConfiguration )
		{
			Logger = logger;
			CacheManager = cacheManager;
			PublisherCacheItemConfiguration = publisherCacheItemConfiguration;
			SubscriberCacheItemConfiguration = subscriberCacheItemConfiguration;	
		}

		ILogger Logger { get; set; }
		ICacheManager CacheManager { get; set; }
		/// <summary>
		/// Supplies the cache key and the expiry seconds for the subscriber item; the publisher
		/// property below plays the same role for publishers.
		/// </summary>
		public ICacheItemConfiguration SubscriberCacheItemConfiguration { get; set;}
		public ICacheItemConfiguration PublisherCacheItemConfiguration { get; set;}
		
		/// <summary>
		/// The first call stores the argument itself; later calls merge it into the cached item and
		/// write that item back.
		/// </summary>
		public void AddOrUpdateSubscriberConfiguration( SubscriberConfiguration subscriberConfiguration )
		{
			lock(_lockObject)
			{
				var cacheItem = CacheManager.Get<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName );

				if (cacheItem == null)
				{
					// For example, 0 or -5 picks the two-argument Add, while 300 picks the
					// overload that also takes the seconds value.
					if( SubscriberCacheItemConfiguration.TimeToLiveSecs <= 0)
						CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, subscriberConfiguration );
					else
						CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, subscriberConfiguration, SubscriberCacheItemConfiguration.TimeToLiveSecs );
                    // On this first-add path no modification time is set on the stored
                    // configuration.
                    return;
				}

                // The stamp is set on the incoming object before Merge, so it is present when that
                // object is merged into the cached item.
                subscriberConfiguration.SetModificationDateTime(System.DateTime.UtcNow);
				cacheItem.Merge( subscriberConfiguration );

				// Writes the merged item back under the same name with the same expiry rule as the
				// first add.
				if( SubscriberCacheItemConfiguration.TimeToLiveSecs <= 0)
					CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, cacheItem );
				else
					CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, cacheItem, SubscriberCacheItemConfiguration.TimeToLiveSecs );
			}
		}

		/// <summary>
		/// Does nothing when no subscriber item is cached; otherwise the item is written back even
		/// when none of the ids matched.
		/// </summary>
		public void RemoveSubscribers( RemoveSubscribersRequest request )
		{
			lock(_lockObject)
			{

				var cacheItem = CacheManager.Get<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName );

				if (cacheItem != null)
				{

					foreach (var id in request.SubscriberIds)
					{
						// Unknown ids are ignored; the remaining ids are still removed.
						cacheItem.EvaluationElementDictionary.Remove(id);
					}

					// Writing back keeps the stored item in step with the in-place removals and
					// reapplies the expiry rule.
					if( SubscriberCacheItemConfiguration.TimeToLiveSecs <= 0)
						CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, cacheItem );
					else
						CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, cacheItem, SubscriberCacheItemConfiguration.TimeToLiveSecs );

				}
			}
		}

		/// <summary>
		/// Writes back only when the subscriber exists and at least one subscription was removed;
		/// with ids [a, b] where only b is present, b is removed, the flag turns true and the item
		/// is saved.
		/// </summary>
		public void RemoveSubscriptions( RemoveSubscriptionsRequest request )
		{
			lock( _lockObject )
			{
				var cacheItem = CacheManager.Get<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName );

				if( cacheItem != null )
				{
					SubscriberInfo subscriber = null;

					//check for subscriber
					if( !cacheItem.EvaluationElementDictionary.TryGetValue( request.SubscriberId, out subscriber ) )
						return;
                    
					//check for subscriptions
					bool subscriptionRemoved = false;
					foreach( var subscriptionId in request.SubscriptionIds )
					{
						if( subscriber.InfoDictionary.Remove( subscriptionId ) )
							subscriptionRemoved = true;
					}

					if( !subscriptionRemoved )
						return;

					// A newer time has the evaluators rebuild the subscriber's filters, as an
					// update does.
					subscriber.ModificationDateTimeUtc = System.DateTime.UtcNow;

					if( SubscriberCacheItemConfiguration.TimeToLiveSecs <= 0 )
						CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, cacheItem );
					else
						CacheManager.Add<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName, cacheItem, SubscriberCacheItemConfiguration.TimeToLiveSecs );
				}
			}
		}

		/// <summary>
		/// When nothing is cached, a new empty configuration is returned and is not stored in the
		/// cache.
		/// </summary>
		public SubscriberConfiguration GetSubscriberConfiguration()
		{
			// The cache read takes no lock; the in-place purge below takes it so it cannot overlap an update.
			var cacheItem = CacheManager.Get<SubscriberConfiguration>( SubscriberCacheItemConfiguration.CacheItemName );

			if (cacheItem == null)
				return new SubscriberConfiguration();
            
            lock(_lockObject)
            {
                // Expired entries are purged against the current UTC time before the item is
                // returned.
                cacheItem.PurgeExpired( System.DateTime.UtcNow );
            }
            
			return cacheItem;
		}

		/// <summary>
		/// Mirrors the subscriber update, but this path stamps no modification time before Merge.
		/// </summary>
		public void AddOrUpdatePublisherConfiguration( PublisherConfiguration publisherConfiguration )
		{
			lock(_lockObject)
			{
				var cacheItem = CacheManager.Get<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName );

				if (cacheItem == null)
				{
					if( PublisherCacheItemConfiguration.TimeToLiveSecs <= 0)
						CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, publisherConfiguration );
					else
						CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, publisherConfiguration, PublisherCacheItemConfiguration.TimeToLiveSecs );
                    return;
				}

				cacheItem.Merge( publisherConfiguration );

				if( PublisherCacheItemConfiguration.TimeToLiveSecs <= 0)
					CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, cacheItem );
				else
					CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, cacheItem, PublisherCacheItemConfiguration.TimeToLiveSecs );
			}
		}

		/// <summary>
		/// Does nothing when no publisher item is cached; otherwise the item is written back even
		/// when none of the ids matched.
		/// </summary>
		public void RemovePublishers( RemovePublishersRequest request )
		{
			lock(_lockObject)
			{

				var cacheItem = CacheManager.Get<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName );

				if (cacheItem != null)
				{

					foreach (var id in request.PublisherIds)
					{
						// Unknown ids are ignored; the remaining ids are still removed.
						cacheItem.EvaluationElementDictionary.Remove(id);
					}

					if( PublisherCacheItemConfiguration.TimeToLiveSecs <= 0)
						CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, cacheItem );
					else
						CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, cacheItem, PublisherCacheItemConfiguration.TimeToLiveSecs );

				}
			}
		}

		/// <summary>
		/// Mirrors RemoveSubscriptions: it returns early for an unknown publisher or when no
		/// receive port was removed, and it updates no modification time.
		/// </summary>
		public void RemoveReceivePorts( RemoveReceivePortsRequest request )
		{
			lock(_lockObject)
			{
				var cacheItem = CacheManager.Get<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName );

				if( cacheItem != null )
				{
					PublisherInfo publisher = null;

					//check for publisher
					if( !cacheItem.EvaluationElementDictionary.TryGetValue( request.PublisherId, out publisher ) )
						return;
                    
					//check for receive ports
					bool receivePortRemoved = false;
					foreach( var receivePortId in request.ReceivePortIds )
					{
						if( publisher.InfoDictionary.Remove( receivePortId ) )
							receivePortRemoved = true;
					}

					if( !receivePortRemoved )
						return;

					if( PublisherCacheItemConfiguration.TimeToLiveSecs <= 0 )
						CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, cacheItem );
					else
						CacheManager.Add<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName, cacheItem, PublisherCacheItemConfiguration.TimeToLiveSecs );
				}
			}
		}

		/// <summary>
		/// Returns a new, unstored configuration when nothing is cached; otherwise it purges
		/// expired entries under the lock first.
		/// </summary>
		public PublisherConfiguration GetPublisherConfiguration()
		{
			var cacheItem = CacheManager.Get<PublisherConfiguration>( PublisherCacheItemConfiguration.CacheItemName );

			if (cacheItem == null)
				return new PublisherConfiguration();

            lock(_lockObject)
            {
                cacheItem.PurgeExpired( System.DateTime.UtcNow );
            }

            return cacheItem;
		}

        /// <summary>
        /// The request is not read, and the whole subscriber item is removed without taking the
        /// lock.
        /// </summary>
        public void RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            CacheManager.Remove<SubscriberConfiguration>(SubscriberCacheItemConfiguration.CacheItemName);
        }

        /// <summary>
        /// The request is not read, and the whole publisher item is removed without taking the
        /// lock.
        /// </summary>
        public void RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            CacheManager.Remove<PublisherConfiguration>(PublisherCacheItemConfiguration.CacheItemName);
        }
    }
}
