/*
 * Empty message contract used as a reply that carries no body members.
 */
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/configurationservice/ConfigurationServiceResponse/")]
  public class ConfigurationServiceResponse
  {
  }
}
