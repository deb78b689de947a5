/*
 * Exposes a single WCF service class that fronts two kinds of work: configuration calls, in
 * two-way and one-way forms, are forwarded to a ConfigurationService instance, and raw messages go
 * to a shared receive port using the asynchronous Begin/End pattern. Each Begin method passes the
 * message, a transaction or null, and the exchange type to ReceivePort.ProcessMessage, then adapts
 * the result with ToAsync. The matching End method expects that IAsyncResult to be a Task. On a
 * missing or faulted task it logs and throws an exception naming the incoming action, and the
 * transactional variants first roll back the ambient transaction.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PririRio.ConfigurationService.Interfaces;
using System.Threading.Tasks;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Routing;
using PririRio.ServiceModel;
using System.Reflection;
using System.Transactions;
using PririRio.Composition.Interfaces;
using PririRio.Transport.Interfaces;
// ReSharper disable InconsistentNaming

namespace PririRio.Services
{
    /// <summary>
    /// PerCall gives every call its own instance, so the ConfigurationService field below is
    /// created fresh per call, while the static logger and receive port are shared by all
    /// instances.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.PerCall)]
    [WorkerThreadPoolBehaviorAttribute]
    public class CbrService : IConfigurationService, IConfigurationServiceOneWay, IOneWay, IOneWayTxn, ITwoWay, ITwoWayTxn
    {
        #region IConfigurationService

        /// <summary>
        /// Each IConfigurationService member forwards unchanged to the same member on the instance
        /// field and returns its result.
        /// </summary>
        SubscriberConfiguration IConfigurationService.GetSubscriberConfiguration()
        {
            return ((IConfigurationService)ConfigurationService).GetSubscriberConfiguration();
        }

        PririRioAck IConfigurationService.AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            return ((IConfigurationService)ConfigurationService).AddOrUpdateSubscribers(request);
        }

        PririRioAck IConfigurationService.RemoveSubscribers(RemoveSubscribersRequest request)
        {
            return ((IConfigurationService)ConfigurationService).RemoveSubscribers(request);
        }

        PririRioAck IConfigurationService.RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            return ((IConfigurationService)ConfigurationService).RemoveSubscriptions(request);
        }

        PublisherConfiguration IConfigurationService.GetPublisherConfiguration()
        {
            return ((IConfigurationService)ConfigurationService).GetPublisherConfiguration();
        }

        AddOrUpdatePublishersResponse IConfigurationService.AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            return ((IConfigurationService)ConfigurationService).AddOrUpdatePublishers(request);
        }

        PririRioAck IConfigurationService.RemovePublishers(RemovePublishersRequest request)
        {
            return ((IConfigurationService)ConfigurationService).RemovePublishers(request);
        }

        PririRioAck IConfigurationService.RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            return ((IConfigurationService)ConfigurationService).RemoveReceivePorts(request);
        }

        /// <summary>
        /// These two are public rather than explicit, so they implement the IConfigurationService
        /// members; the one-way forms further down take the same parameter types and differ only by
        /// returning void, which is why those must be explicit implementations.
        /// </summary>
        public PririRioAck RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            return ((IConfigurationService)ConfigurationService).RemoveAllSubscribers(request);
        }

        public PririRioAck RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            return ((IConfigurationService)ConfigurationService).RemoveAllPublishers(request);
        }

        #endregion

        #region IConfigurationServiceOneWay

        /// <summary>
        /// The cast selects the void one-way member on the inner service, since a two-way member
        /// with the same request type also exists there.
        /// </summary>
        void IConfigurationServiceOneWay.AddOrUpdateSubscribers(AddOrUpdateSubscribersRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).AddOrUpdateSubscribers(request);
        }

        void IConfigurationServiceOneWay.RemoveSubscribers(RemoveSubscribersRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).RemoveSubscribers(request);
        }

        void IConfigurationServiceOneWay.RemoveSubscriptions(RemoveSubscriptionsRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).RemoveSubscriptions(request);
        }

        void IConfigurationServiceOneWay.AddOrUpdatePublishers(AddOrUpdatePublishersRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).AddOrUpdatePublishers(request);
        }

        void IConfigurationServiceOneWay.RemovePublishers(RemovePublishersRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).RemovePublishers(request);
        }

        void IConfigurationServiceOneWay.RemoveReceivePorts(RemoveReceivePortsRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).RemoveReceivePorts(request);
        }

        void IConfigurationServiceOneWay.RemoveAllSubscribers(RemoveAllSubscribersRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).RemoveAllSubscribers(request);
        }

        void IConfigurationServiceOneWay.RemoveAllPublishers(RemoveAllPublishersRequest request)
        {
            ((IConfigurationServiceOneWay)ConfigurationService).RemoveAllPublishers(request);
        }

        #endregion

        #region IOneWay, IOneWayTxn
        IAsyncResult IOneWay.BeginProcessMessage(Message message, AsyncCallback callback, object state)
        {
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            // No transaction is passed on this path, and OneWay is given as the exchange type; End
            // below ignores any result the task carries.
            return ReceivePort.ProcessMessage(message, null, ExchangeTypeEnum.OneWay).ToAsync(callback, state);
        }

        void IOneWay.EndProcessMessage(IAsyncResult asyncResult)
        {
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            // The IAsyncResult must be the Task produced by ToAsync; anything else is treated like
            // a failed delivery, with no inner exception.
            var task = asyncResult as Task;
            if (task == null || task.Exception != null)
            {
                // The message takes the action header of the current call, so an action of
                // urn:order gives "Delivery Failure on message with action urn:order";
                // task.Exception, an AggregateException, becomes the inner exception.
                var ex = new Exception("Delivery Failure on message with action " +
                                       OperationContext.Current.IncomingMessageHeaders.Action, task == null ? null : task.Exception);
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                throw ex;
            }
        }

        /// <summary>
        /// TransactionScopeRequired makes WCF run the operation inside a transaction scope, flowing
        /// the caller's transaction when one arrives with the call.
        /// </summary>
        [OperationBehavior(TransactionScopeRequired = true)]
        IAsyncResult IOneWayTxn.BeginProcessMessage(Message message, AsyncCallback callback, object state)
        {
            // The ambient transaction is preferred; only when there is none does it fall back to
            // whatever RoutingUtilities reads from the message.
            var transaction = Transaction.Current;
            if (transaction == null)
            {
                transaction = RoutingUtilities.TryGetTransaction(message);
            }

            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            return ReceivePort.ProcessMessage(message, transaction, ExchangeTypeEnum.OneWay).ToAsync(callback, state);
        }

        void IOneWayTxn.EndProcessMessage(IAsyncResult asyncResult)
        {
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            var task = asyncResult as Task;
            if (task == null || task.Exception != null)
            {
                // The ambient transaction is rolled back before throwing, so work enlisted in it
                // is not committed for a failed delivery.
                Transaction.Current.Rollback();
                var ex = new Exception("Delivery Failure on message with action " +
                                       OperationContext.Current.IncomingMessageHeaders.Action, task == null ? null : task.Exception);
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                throw ex;
            }
        }
        #endregion

        #region ITwoWay, ITwoWayTxn
        IAsyncResult ITwoWay.BeginProcessRequest(Message message, AsyncCallback callback, object state)
        {
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            // Request-response exchange: the task is expected to complete with the reply Message,
            // which End returns to the caller.
            return ReceivePort.ProcessMessage(message, null, ExchangeTypeEnum.TwoWayRequestResponse).ToAsync(callback, state);
        }

        Message ITwoWay.EndProcessRequest(IAsyncResult asyncResult)
        {
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            // Casting to Task<Message> means a plain Task, or one with another result type, also
            // counts as a failure here.
            var task = asyncResult as Task<Message>;
            if (task == null || task.Exception != null)
            {
                var ex = new Exception("Delivery Failure on message with action " +
                                    OperationContext.Current.IncomingMessageHeaders.Action, task == null ? null : task.Exception);
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                throw ex;
            }
            // Result is read only after the fault check and yields the reply Message produced by
            // the receive port.
            return task.Result;
        }

        [OperationBehavior(TransactionScopeRequired = true)]
        IAsyncResult ITwoWayTxn.BeginProcessRequest(Message message, AsyncCallback callback, object state)
        {
            var transaction = Transaction.Current;
            if (transaction == null)
            {
                // Same fallback as the one-way transactional path, using a transaction carried by
                // the message.
                transaction = RoutingUtilities.TryGetTransaction(message);
            }
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            return ReceivePort.ProcessMessage(message, transaction, ExchangeTypeEnum.TwoWayRequestResponse).ToAsync(callback, state);
        }

        Message ITwoWayTxn.EndProcessRequest(IAsyncResult asyncResult)
        {
            Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
            var task = asyncResult as Task<Message>;
            if (task == null || task.Exception != null)
            {
                // As in the one-way transactional End, the rollback comes before the wrapped
                // exception is logged and thrown.
                Transaction.Current.Rollback();
                var ex = new Exception("Delivery Failure on message with action " +
                                    OperationContext.Current.IncomingMessageHeaders.Action, task == null ? null : task.Exception);
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                throw ex;
            }
            return task.Result;
        }
        #endregion

        /// <summary>
        /// Because a new instance exists for each call, every operation gets a new
        /// ConfigurationService; both interface casts above target this one object.
        /// </summary>
        private readonly ConfigurationService ConfigurationService = new ConfigurationService();

        /// <summary>
        /// Static fields are resolved once from the DependencyManager when the type is initialised,
        /// and shared across all calls.
        /// </summary>
        public static ILogger Logger = DependencyManager.Instance.Resolve<ILogger>();
        public static IReceivePort ReceivePort = DependencyManager.Instance.Resolve<IReceivePort>();
    }
}
