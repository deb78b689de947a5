namespace PririRio.ServiceBus
{
    using System;
    using System.ServiceModel.Channels;
    using System.Threading.Tasks;

    using PririRio.DataContracts;

    /// <summary>
    /// CorrelationContext class
    /// </summary>
    public class CorrelationContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CorrelationContext"/> class.
        /// </summary>
        /// <param name="routingHeader">The routing header.</param>
        /// <param name="messageVersion">The message version.</param>
        public CorrelationContext(RoutingHeader routingHeader, MessageVersion messageVersion)
        {
            RoutingHeader = routingHeader;
            MessageVersion = messageVersion;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CorrelationContext"/> class.
        /// </summary>
        /// <param name="routingHeader">The routing header.</param>
        /// <param name="messageVersion">The message version.</param>
        /// <param name="taskCompletionSource">The task await for the message response.</param>
        public CorrelationContext(RoutingHeader routingHeader, MessageVersion messageVersion, TaskCompletionSource<Message> taskCompletionSource)
            : this(routingHeader, messageVersion)
        {
            // Null when built with the two-argument constructor, for example for one-way messages
            // with nothing waiting for a reply.
            TaskCompletionSource = taskCompletionSource;
        }

        /// <summary>
        /// Gets the routing header.
        /// </summary>
        /// <value>
        /// The routing header.
        /// </value>
        public RoutingHeader RoutingHeader { get; private set; }

        /// <summary>
        /// Gets the message version.
        /// </summary>
        /// <value>
        /// The message version.
        /// </value>
        public MessageVersion MessageVersion { get; private set; }

        /// <summary>
        /// Gets the task completion source.
        /// </summary>
        /// <value>
        /// The task completion source.
        /// </value>
        public TaskCompletionSource<Message> TaskCompletionSource { get; private set; }
    }

    /// <summary>
    /// RequestResponseCorrelator class
    /// </summary>
    public class RequestResponseCorrelator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestResponseCorrelator"/> class.
        /// </summary>
        /// <param name="correlationContext">The correlation context.</param>
        /// <param name="responseCallback">The response callback.</param>
        public RequestResponseCorrelator(CorrelationContext correlationContext, Action<object, CorrelationContext> responseCallback)
        {
            // The context is kept for this correlator's whole life and is passed back with every
            // response.
            CorrelationContext = correlationContext;
            CorrelationResponseCallback = responseCallback;
        }

        CorrelationContext CorrelationContext { get; set; }

        Action<object, CorrelationContext> CorrelationResponseCallback { get; set; }

        /// <summary>
        /// Responses the callback.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ResponseCallback(object message)
        {
            // Calls the stored callback on each call; nothing here stops a second response from
            // reaching the same context.
            CorrelationResponseCallback(message, CorrelationContext);
        }
    }
}
