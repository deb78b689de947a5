/*
 * Carries the Ids of the subscribers to remove as a single message body member.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
  public class RemoveClientSubscribersRequest
  {
    public RemoveClientSubscribersRequest()
    {
      SubscriberIds = new List<string>();
    }

    public RemoveClientSubscribersRequest(string subscriberId) : this()
    {
      SubscriberIds.Add(subscriberId);
    }

    /// <summary>
    /// Each overload starts from an empty list; this one copies the Ids in order and keeps
    /// duplicates.
    /// </summary>
    public RemoveClientSubscribersRequest(IEnumerable<string> subscriberIds) : this()
    {
      foreach (string subscriberId in subscriberIds)
        SubscriberIds.Add(subscriberId);
    }

    [MessageBodyMember]
    public IList<string> SubscriberIds { get; set; }
  }
}
