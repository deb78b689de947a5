namespace PririRio.ServiceBus
{
    using System;
    using System.ServiceModel.Channels;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;

    using PririRio.DataContracts;
    using PririRio.Logging.Interfaces;
    using PririRio.Transport.Interfaces;
    using PririRio.Transport.Wcf;

    /// <summary>
    /// ClientTransport
    /// </summary>
    public class ClientTransport
    {
        /// <summary>
        /// Created on first use of Transport, so no transport exists until a message is sent or
        /// MessageVersion is read.
        /// </summary>
        Lazy<ITransport> _lazyPririRioTransport;

        readonly Func<ITransport> _createTransport;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientTransport"/> class.
        /// </summary>
        /// <param name="logger">ILogger</param>
        /// <param name="endpointInfo">EndpointInfo</param>
        public ClientTransport(ILogger logger, EndpointInfo endpointInfo)
        {
            TransportFactory = new TransportFactory(logger);
            // The endpoint is captured here and cannot be changed later; a different endpoint
            // needs a new ClientTransport.
            _createTransport = () => TransportFactory.CreateTransport(endpointInfo);
            _lazyPririRioTransport = new Lazy<ITransport>(_createTransport);
        }

        /// <summary>
        /// Gets the transport factory.
        /// </summary>
        /// <value>
        /// The transport factory.
        /// </value>
        public TransportFactory TransportFactory { get; private set; }

        /// <summary>
        /// Gets the transport.
        /// </summary>
        /// <value>
        /// The transport.
        /// </value>
        ITransport Transport
        {
            get
            {
                // Lazy<T> defaults to thread-safe publication, so concurrent first callers share
                // one transport.
                var lazyTransport = _lazyPririRioTransport;
                try
                {
                    return lazyTransport.Value;
                }
                catch
                {
                    // Lazy<T> would rethrow a failed creation for good (under Mono a net.tcp
                    // channel connects when created, so the host being down fails it): the next
                    // call creates the transport again.
                    Interlocked.CompareExchange(ref _lazyPririRioTransport, new Lazy<ITransport>(_createTransport), lazyTransport);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the message version.
        /// </summary>
        /// <value>
        /// The message version.
        /// </value>
        public MessageVersion MessageVersion
        {
            get
            {
                // Reading this property creates the transport if it does not exist yet.
                return Transport.MessageVersion;
            }
        }

        /// <summary>
        /// Sends the message asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the T request.</typeparam>
        /// <param name="body">The body.</param>
        /// <param name="action">The action.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The message task.</returns>
        public Task SendMessageAsync<TRequest>(TRequest body, string action = null, string topic = null)
        {
            // An explicit action or topic argument wins over the values declared on the request
            // type's attribute.
            var requestMessageAttribute = PririRioMessageAttribute.ScanType(typeof(TRequest));
            var requestMessage = Message.CreateMessage(MessageVersion, action ?? requestMessageAttribute.Action, body);
            return SendMessageAsync(requestMessage, topic ?? requestMessageAttribute.DefaultTopic);
        }

        /// <summary>
        /// Sends the message asynchronous.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="action">The action.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The message task.</returns>
        public Task SendMessageAsync(XmlReader reader, string action, string topic = null)
        {
            // With a reader the action has no fallback, and a null topic means no topic header is
            // added. The body is read into a buffer first, so XML that is not well formed fails
            // here: under Mono a message that fails while the channel writes it leaves the channel's
            // session strings behind, and the channel's later messages are lost.
            var requestMessage = Message.CreateMessage(MessageVersion, action, reader).CreateBufferedCopy(int.MaxValue).CreateMessage();
            return SendMessageAsync(requestMessage, topic);
        }

        /// <summary>
        /// Sends the message asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The message task.</returns>
        public Task SendMessageAsync(Message message, string topic = null)
        {
            return SendMessageInternalAsync(message, topic);
        }

        /// <summary>
        /// Sends the request asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="body">The body.</param>
        /// <param name="action">The action.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The response task.</returns>
        public async Task<TResponse> SendRequestAsync<TRequest, TResponse>(TRequest body, string action = null, string topic = null)
        {
            var requestMessageAttribute = PririRioMessageAttribute.ScanType(typeof(TRequest));
            var requestMessage = Message.CreateMessage(Transport.MessageVersion, action ?? requestMessageAttribute.Action, body);
            var responseMessage = await SendRequestAsync(requestMessage, topic ?? requestMessageAttribute.DefaultTopic).ConfigureAwait(false);

            // The body can only be read once from a WCF message, so the response message is
            // consumed here.
            var response = responseMessage.GetBody<TResponse>();
            return response;
        }

        /// <summary>
        /// Sends the request asynchronous.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="action">The action.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The response task.</returns>
        public async Task<XmlReader> SendRequestAsync(XmlReader reader, string action, string topic = null)
        {
            var requestMessage = Message.CreateMessage(Transport.MessageVersion, action, reader);

            var responseMessage = await SendRequestAsync(requestMessage, topic).ConfigureAwait(false);
            // The returned reader reads from the response message, so that message stays in use
            // while the caller reads it.
            return responseMessage.GetReaderAtBodyContents();
        }

        /// <summary>
        /// Sends the request asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="topic">The topic.</param>
        /// <returns>The response task.</returns>
        public Task<Message> SendRequestAsync(Message message, string topic = null)
        {
            // Requests and one-way messages take the same internal path; only the caller decides
            // whether the returned message is used.
            return SendMessageInternalAsync(message, topic);
        }

        private Task<Message> SendMessageInternalAsync(Message message, string topic = null)
        {
            // A null or empty topic adds no header and leaves routing to the transport.
            if (!string.IsNullOrEmpty(topic))
            {
                var topicHeader = new TopicHeader(new TopicInfo { Name = topic });
                // Name and namespace must match what the receiving side looks up, or the topic is
                // not seen.
                var topicMessageHeader = MessageHeader.CreateHeader("TopicHeader", "http://priririo.codeplex.com/", topicHeader);
                // Headers are added to the caller's message, so sending the same message twice
                // with a topic adds the header twice.
                message.Headers.Add(topicMessageHeader);
            }

            return Transport.StartTransportMessage(message);
        }
    }
}
