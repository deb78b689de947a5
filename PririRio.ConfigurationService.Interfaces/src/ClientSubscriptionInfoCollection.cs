/*
 * Serializable list of ClientSubscriptionInfo items under the service's XML namespace, adding no
 * members.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PririRio.ConfigurationService.Interfaces
{
  [CollectionDataContract(Namespace = "http://priririo.codeplex.com/")]
  public class ClientSubscriptionInfoCollection : Collection<ClientSubscriptionInfo>
  {
  }
}
