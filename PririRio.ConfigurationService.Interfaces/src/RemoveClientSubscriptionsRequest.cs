/*
 * Names one subscriber and the subscription Ids to remove for it, sent as two message body
 * members.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
  public class RemoveClientSubscriptionsRequest
  {
    public RemoveClientSubscriptionsRequest()
    {
      SubscriptionIds = new List<string>();
    }

    public RemoveClientSubscriptionsRequest(string subscriberId, string subscriptionId) : this()
    {
      SubscriberId = subscriberId;
      SubscriptionIds.Add(subscriptionId);
    }

    /// <summary>
    /// Does not chain to the default constructor; it copies the sequence into a new list instead,
    /// and a null sequence throws.
    /// </summary>
    public RemoveClientSubscriptionsRequest(string subscriberId, IEnumerable<string> subscriptionIds)
    {
      SubscriberId = subscriberId;
      SubscriptionIds = new List<string>(subscriptionIds);
    }

    [MessageBodyMember]
    public string SubscriberId { get; set; }

    [MessageBodyMember]
    public List<string> SubscriptionIds { get; set; }

  }
}
