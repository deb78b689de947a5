#region Using Directives

using System.ServiceModel;
using System.ServiceModel.Channels;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Defines the non-transactional One-Way Sync WCF Service.
    /// --> The receiving client normally implements this this interface <--
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface IOneWaySync
    {
        /// <summary>
        /// The receiving client normally implements this this interface
        /// </summary>
        /// <param name="message">The WCF Message containing a PririRio Envelope.</param>
        [OperationContract(IsOneWay = true,
            Action = "*")]
        void ProcessMessage(Message message);
    }
}
