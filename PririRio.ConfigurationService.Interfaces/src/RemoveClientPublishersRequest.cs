/*
 * Carries the Ids of the publishers to remove as a single message body member.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
  public class RemoveClientPublishersRequest
  {
    public RemoveClientPublishersRequest()
    {
      PublisherIds = new List<string>();
    }

    public RemoveClientPublishersRequest(string publisherId) : this()
    {
      PublisherIds.Add(publisherId);
    }

    /// <summary>
    /// Each overload starts from an empty list; this one copies the Ids in order and keeps
    /// duplicates.
    /// </summary>
    public RemoveClientPublishersRequest(IEnumerable<string> publisherIds) : this()
    {
      foreach (string publisherId in publisherIds)
        PublisherIds.Add(publisherId);
    }

    [MessageBodyMember]
    public IList<string> PublisherIds { get; set; }
  }
}
