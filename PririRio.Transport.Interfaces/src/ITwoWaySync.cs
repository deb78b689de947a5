#region Using Directives

using System.ServiceModel;
using System.ServiceModel.Channels;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Defines the Request-Response WCF Service.
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface ITwoWaySync
    {
        /// <summary>
        /// Handles Sync Request-Response Messages.
        /// </summary>
        /// <param name="message">The WCF Message containing a PririRio Envelope.</param>
        /// <returns>The WCF Message containing the response or an ack if there is no response.</returns>
        [OperationContract(IsOneWay = false,
            Action = "*",
            ReplyAction = "*")]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Message ProcessRequest(Message message);
    }
}
