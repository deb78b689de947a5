/*
 * Message contract with no body members; the message type alone carries the request.
 */
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/configurationservice/RemoveAllSubscribers/")]
  public class RemoveAllSubscribersRequest
  {
  }
}
