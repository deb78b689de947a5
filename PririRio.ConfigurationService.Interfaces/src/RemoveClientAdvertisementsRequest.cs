/*
 * Names one publisher and the advertisement Ids to remove for it, sent as two message body
 * members.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
  public class RemoveClientAdvertisementsRequest
  {

    public RemoveClientAdvertisementsRequest()
    {
      AdvertisementIds = new List<string>();
    }

    public RemoveClientAdvertisementsRequest(string publisherId, string advertisementId) : this()
    {
      PublisherId = publisherId;
      AdvertisementIds.Add(advertisementId);
    }

    /// <summary>
    /// Does not chain to the default constructor; it copies the sequence into a new list instead,
    /// and a null sequence throws.
    /// </summary>
    public RemoveClientAdvertisementsRequest(string publisherId, IEnumerable<string> advertisementIds)
    {
      PublisherId = publisherId;
      AdvertisementIds = new List<string>(advertisementIds);
    }

    [MessageBodyMember]
    public string PublisherId { get; set; }

    [MessageBodyMember]
    public List<string> AdvertisementIds { get; set; }

}
}
