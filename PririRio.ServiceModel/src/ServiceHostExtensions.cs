using System;
using System.Messaging;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;

namespace PririRio.ServiceModel
{
    public static class ServiceHostExtensions
    {
        /// <summary>
        /// Opens the host on a thread of its own; true once it is open. A failed open faults the task.
        /// On Mono the net.tcp transaction layer leaves a scope on the thread that opened the host,
        /// so that thread must not be a pool thread that later work reuses.
        /// </summary>
        public static Task<bool> TryOpenAsync(this ServiceHostBase serviceHost, int timeoutMs)
        {
            return Task.Factory.StartNew(() =>
            {
                serviceHost.Open(TimeSpan.FromMilliseconds(timeoutMs));
                return serviceHost.State == CommunicationState.Opened;
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Closes the host on a pool thread with the synchronous Close (BeginClose fails on Mono);
        /// a host that does not close in time or faults is aborted and gives false.
        /// </summary>
        public static Task<bool> TryCloseAsync(this ServiceHostBase serviceHost, int timeoutMs)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    serviceHost.Close(TimeSpan.FromMilliseconds(timeoutMs));
                    return true;
                }
                catch (Exception)
                {
                    serviceHost.Abort();
                    return false;
                }
            });
        }

        /// <summary>
        /// Creates the queue behind each net.msmq endpoint of the host that has none yet
        /// (net.msmq://host/private/name is the queue host\private$\name).
        /// </summary>
        public static void EnsureQueuesAvailable(this ServiceHostBase serviceHost)
        {
            foreach (var endpoint in serviceHost.Description.Endpoints)
            {
                var binding = endpoint.Binding as MsmqBindingBase;
                if (binding == null)
                {
                    continue;
                }
                var uri = endpoint.Address.Uri;
                var path = uri.AbsolutePath.Trim('/').Replace('/', '\\');
                if (path.StartsWith("private\\", StringComparison.OrdinalIgnoreCase))
                {
                    path = "private$" + path.Substring("private".Length);
                }
                path = (uri.Host == "localhost" ? "." : uri.Host) + "\\" + path;
                if (!MessageQueue.Exists(path))
                {
                    MessageQueue.Create(path, binding.ExactlyOnce);
                }
            }
        }

        /// <summary>
        /// The service name and description, then one line per endpoint: contract, binding, address.
        /// </summary>
        public static string GetHostDetails(this ServiceHostBase serviceHost, string description = "ServiceHost Opened on urls:")
        {
            var details = new StringBuilder(string.Format("Service: {0}. ", serviceHost.Description.Name));
            details.AppendLine(description);
            foreach (var endpoint in serviceHost.Description.Endpoints)
            {
                details.AppendFormat("{0}, {1}, {2}", endpoint.Contract.Name, endpoint.Binding.Name, endpoint.Address.Uri);
                details.AppendLine();
            }
            return details.ToString();
        }
    }
}
