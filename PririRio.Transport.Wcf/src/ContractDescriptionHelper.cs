/*
 * Caches one WCF ContractDescription per contract type, built when the generic class is first used
 * and shared by all callers.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace PririRio.Transport.Wcf
{
  public class ContractDescriptionHelper<TContract>
  {
    public static ContractDescription _cd = ContractDescription.GetContract(typeof(TContract));

    public static ContractDescription GetContractDescription()
    {
      return _cd;
    }
  }
}
