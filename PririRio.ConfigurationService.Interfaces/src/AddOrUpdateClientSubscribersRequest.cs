/*
 * Carries subscribers in a service message body and turns them into a subscriber configuration
 * keyed by each subscriber's Id. Every constructor starts from an empty collection, so Subscribers
 * is non-null unless it is replaced later.
 */
using PririRio.DataContracts;
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
  public class AddOrUpdateClientSubscribersRequest
  {
    public AddOrUpdateClientSubscribersRequest()
    {
      Subscribers = new SubscriberCollection();
    }

    public AddOrUpdateClientSubscribersRequest(Subscriber subscriber) : this()
    {
      Subscribers.Add(subscriber);
    }

    /// <summary>
    /// Copies the subscribers in order into the fresh collection; a null sequence fails in the
    /// foreach.
    /// </summary>
    public AddOrUpdateClientSubscribersRequest(IEnumerable<Subscriber> subscribers) : this()
    {
      foreach (Subscriber subscriber in subscribers)
        Subscribers.Add(subscriber);
    }

    [MessageBodyMember]
    public SubscriberCollection Subscribers { get; set; }

    public SubscriberConfiguration CreateSubscriberConfiguration()
    {
      SubscriberConfiguration subscriberConfiguration = new SubscriberConfiguration();
      SubscriberInfo subscriberInfo;
      // Each call builds a new configuration from the current Subscribers, converting each one
      // through CreateSubscriberInfo; TryAdd's result is discarded, so a repeated Id is not
      // reported.
      foreach (Subscriber subscriber in Subscribers)
      {
        subscriberInfo = subscriber.CreateSubscriberInfo();
        subscriberConfiguration.EvaluationElementDictionary.TryAdd(subscriberInfo.Id, subscriberInfo);
      }

      return subscriberConfiguration;
    }
  }
}
