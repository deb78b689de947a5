/*
 * Declares three request-reply service contracts that take and return raw Message objects for any
 * action, in the Begin/End asynchronous pattern. Their attributes match except that ITwoWayTxn
 * allows transaction flow, so ITwoWay and ITwoWayAck expose the same operation on the wire.
 */
#region Using Directives

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Defines the non-transactional Request-Response asynchronous WCF Service.
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface ITwoWay
    {
        /// <summary>
        /// Action and ReplyAction "*" route every incoming message to this one operation and let
        /// the reply keep whatever action it carries; WCF pairs this Begin method with
        /// EndProcessRequest by name.
        /// </summary>
        [OperationContract(AsyncPattern = true,
            IsOneWay = false,
            Action = "*",
            ReplyAction = "*")]
        IAsyncResult BeginProcessRequest(Message message, AsyncCallback callback, object state);

        /// <summary>
        /// The Message returned here is sent back to the caller as the reply.
        /// </summary>
        Message EndProcessRequest(IAsyncResult asyncResult);
    }

    /// <summary>
    /// Defines the transactional Request-Response asynchronous WCF Service.
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface ITwoWayTxn
    {
        /// <summary>
        /// A client's transaction may flow in with the request when the binding supports it;
        /// requests without one are still accepted.
        /// </summary>
        [OperationContract(AsyncPattern = true,
            IsOneWay = false,
            Action = "*",
            ReplyAction = "*")]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        IAsyncResult BeginProcessRequest(Message message, AsyncCallback callback, object state);

        Message EndProcessRequest(IAsyncResult asyncResult);
    }

    /// <summary>
    /// Defines the Request-Acknowledge asynchronous WCF Service: the reply is the response or a PririRioAck.
    /// </summary>
    [ServiceContract(
        Namespace = @"http://priririo.codeplex.com/",
        SessionMode = SessionMode.Allowed)]
    public interface ITwoWayAck
    {
        [OperationContract(AsyncPattern = true,
            IsOneWay = false,
            Action = "*",
            ReplyAction = "*")]
        IAsyncResult BeginProcessRequest(Message message, AsyncCallback callback, object state);

        Message EndProcessRequest(IAsyncResult asyncResult);
    }
}
