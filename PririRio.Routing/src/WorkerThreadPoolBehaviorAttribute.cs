/*
 * Puts one shared synchronization context on every endpoint dispatcher of the host, and WCF then
 * dispatches operations through it. Its Post queues each call on the worker thread pool, while
 * Send runs the call on the calling thread. The binding-parameter and validation hooks do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace PririRio.Routing
{
    /// <summary>
    /// Runs the service's operations on the worker thread pool instead of the I/O threads that
    /// received the messages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WorkerThreadPoolBehaviorAttribute : Attribute, IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// This only reaches the channel dispatchers that exist when the behavior is applied, and
        /// every endpoint gets the same Instance.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                foreach (var endpointDispatcher in channelDispatcher.Endpoints)
                {
                    endpointDispatcher.DispatchRuntime.SynchronizationContext = WorkerThreadPoolSynchronizationContext.Instance;
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private class WorkerThreadPoolSynchronizationContext : SynchronizationContext
        {
            public static readonly WorkerThreadPoolSynchronizationContext Instance = new WorkerThreadPoolSynchronizationContext();

            /// <summary>
            /// Each posted callback is a separate work item, so calls posted one after another can
            /// run in any order and at the same time.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(s => d(s), state);
            }

            /// <summary>
            /// This runs synchronously on the caller's thread and blocks it until d returns.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                d(state);
            }
        }
    }
}
