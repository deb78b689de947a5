/*
 * Passes each routed message from an evaluation result to a persistence send port, one task per
 * message, all sharing the caller's transaction; the method returns without waiting for the sends.
 */
using System.Threading.Tasks;
using System.Transactions;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;
using PririRio.Subscription.Interfaces;

namespace PririRio.Subscription.Processors
{
    public class PerMessageProcessor :IEvaluationResultProcessor
    {
        public PerMessageProcessor(ILogger logger, ISendPort persistenceSendPort)
        {
            Logger = logger;
            PersistenceSendPort = persistenceSendPort;
        }

        public ILogger Logger { get; set; }
        private ISendPort PersistenceSendPort { get; set; }

        public void ProcessEvaluationResult(EvaluationResult subscriptionEvaluationResult, Transaction transaction)
        {
            foreach (var routedMessage in subscriptionEvaluationResult.GetRoutedMessages())
            {
                // Per-iteration copy keeps each task bound to its own message.
                var localRoutedMessage = routedMessage;
                // AttachedToParent makes any enclosing task wait for these sends before it
                // completes.
                Task.Factory.StartNew(() =>
                                          {

                                              PersistenceSendPort.ProcessRoutedMessage(localRoutedMessage, transaction);
                                         }, TaskCreationOptions.AttachedToParent);
            }
        }
    }
}
