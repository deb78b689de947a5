/*
 * Send port for reply messages: instead of transmitting, it passes each routed message to the
 * response manager, which completes the request task waiting on that correlation id.
 */
using System.Transactions;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
    public class ResponseSendPort : ISendPort
    {
        public ResponseSendPort(IResponseManager responseManager)
        {
            ResponseManager = responseManager;
        }

        public IResponseManager ResponseManager { get; set; }

        public void ProcessRoutedMessage(RoutedMessage routedMessage, Transaction transaction)
        {
            ResponseManager.HandleResponse(routedMessage, transaction);
        }
    }
}
