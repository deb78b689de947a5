/*
 * Pairs a message wrapper with a routing header and owns the wrapper, so disposing the routed
 * message releases the wrapper at most once, even when called concurrently.
 */
using System;
using System.Threading;
using PririRio.DataContracts;
using PririRio.ServiceModel;
using System.ServiceModel.Channels;

namespace PririRio.Routing.Interfaces
{
    public class RoutedMessage : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Holds 0 while live and 1 once disposal has begun; it is swapped atomically so only the
        /// first caller proceeds.
        /// </summary>
        private int _disposed;

        #endregion

        #region Constructors

        public RoutedMessage(MessageWrapper wrapper, RoutingHeader routingHeader)
        {
            MessageWrapper = wrapper;

            RoutingHeader = routingHeader;
        }

        public RoutedMessage(Message message, RoutingHeader routingHeader)
            : this(new MessageWrapper(message, true, 4194304), routingHeader)
        {
        }

        /// <summary>
        /// Like the two-argument constructor, but the caller picks the wrapper's buffering flag
        /// instead of it always being true.
        /// </summary>
        public RoutedMessage(Message message, RoutingHeader routingHeader, bool useBuffer)
            : this(new MessageWrapper(message, useBuffer, 4194304),
                routingHeader)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Only the constructor and Dispose assign this; after disposal it reads null.
        /// </summary>
        public MessageWrapper MessageWrapper { get; private set; }
        public RoutingHeader RoutingHeader { get; private set; }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            // ensure that we dispose of our message wrapper just once.

            if (Interlocked.CompareExchange(ref _disposed, 1, 0) == 1)
            {
                return;
            }

            if (MessageWrapper != null)
            {
                MessageWrapper.Dispose();

                // Clearing the property makes later readers see null rather than a disposed
                // wrapper.
                MessageWrapper = null;
            }
        }

        #endregion
    }
}
