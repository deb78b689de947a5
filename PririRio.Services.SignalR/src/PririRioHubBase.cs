/*
 * Base hub that logs each connect, disconnect and reconnect at debug level with the connection id.
 * It then returns the Hub base task unchanged. Derived hubs pass the logger in through the
 * constructor and use it through Logger.
 */
using System.Reflection;
using Microsoft.AspNet.SignalR;
using PririRio.Logging.Interfaces;

namespace PririRio.Services.SignalR
{
    public abstract class PririRioHubBase : Hub
    {
        protected PririRioHubBase(ILogger logger)
        {
            Logger = logger;
        }

        protected ILogger Logger { get; private set; }

        public override System.Threading.Tasks.Task OnConnected()
        {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "ConnectionId: {0}", base.Context.ConnectionId);
            return base.OnConnected();
        }

        /// <summary>
        /// stopCalled is passed on to the base unchanged and is not written to the log.
        /// </summary>
        public override System.Threading.Tasks.Task OnDisconnected(bool stopCalled)
        {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "ConnectionId: {0}", base.Context.ConnectionId);
            return base.OnDisconnected(stopCalled);
        }

        public override System.Threading.Tasks.Task OnReconnected()
        {
            Logger.LogDebug(MethodInfo.GetCurrentMethod(), "ConnectionId: {0}", base.Context.ConnectionId);
            return base.OnReconnected();
        }

        /// <summary>
        /// Only forwards to Hub disposal; it releases nothing of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
