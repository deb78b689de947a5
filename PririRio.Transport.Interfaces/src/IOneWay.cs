#region Using Directives

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Defines the non-transactional One-Way asynchronous WCF Service.
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface IOneWay
    {
        [OperationContract(AsyncPattern = true,
            IsOneWay = true,
            Action = "*")]
        IAsyncResult BeginProcessMessage(Message message, AsyncCallback callback, object state);

        void EndProcessMessage(IAsyncResult asyncResult);
    }

    /// <summary>
    /// Defines the transactional One-Way asynchronous WCF Service; the service runs it in a transaction scope.
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface IOneWayTxn
    {
        [OperationContract(AsyncPattern = true,
            IsOneWay = true,
            Action = "*")]
        IAsyncResult BeginProcessMessage(Message message, AsyncCallback callback, object state);

        void EndProcessMessage(IAsyncResult asyncResult);
    }
}
