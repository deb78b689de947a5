namespace PririRio.Transport.File
{
    using global::PririRio.DataContracts;
    using global::PririRio.Transport.Interfaces;

    using System;
    using System.IO;
    using System.ServiceModel.Channels;
    using System.Text;
    using System.Threading.Tasks;
    using System.Transactions;
    using System.Xml;

    using Microsoft.KtmIntegration;
    using global::PririRio.ServiceModel;

    /// <summary>
    /// File Transport.  Supports one-way message exchange.
    /// </summary>
    public class FileTransport : ITransport
    {
        #region Constructor(s)
        private FileTransport()
        {
            this.MessageVersion = MessageVersion.Default;
            // CloseOutput is true, so disposing the XmlWriter also closes fileStream. UTF-8 output
            // keeps its XML declaration.
            this.WriterSettings = new XmlWriterSettings() { CloseOutput = true, Indent = true, OmitXmlDeclaration = false, ConformanceLevel = ConformanceLevel.Auto, Encoding = Encoding.UTF8 };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTransport"/> class.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        public FileTransport(EndpointInfo endpoint)
            : this()
        {
            this.Endpoint = endpoint;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTransport"/> class.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="messageVersion">The message version.</param>
        public FileTransport(EndpointInfo endpoint, MessageVersion messageVersion)
            : this(endpoint)
        {
            this.MessageVersion = messageVersion;
        }
        #endregion

        #region Properties

        public EndpointInfo Endpoint { get; set; }
        public MessageVersion MessageVersion { get; private set; }
        public XmlWriterSettings WriterSettings { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the transport message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public Task<Message> StartTransportMessage(Message message, TransactionInfo transactionInfo = null)
        {
            // The write runs on the thread pool. An IO or serialization failure surfaces through
            // the returned task, not to the caller directly.
            return Task<Message>.Factory.StartNew(() =>
            {
                WriteFile(message);
                // One-way exchange, so the task never carries a reply message.
                return null;
            });
        }

        void WriteFile(Message message)
        {
            //---------------------------------------------------------------------------------------------
            string uniqueFileName = Path.Combine(Endpoint.Address, string.Format("{0}.xml", Guid.NewGuid().ToString()));
            FileInfo newFileName = new FileInfo(uniqueFileName);
            FileStream fileStream = null;
            // Every option other than Suppress goes through TransactedFile, so the file is created
            // as a file-system transaction. Only Suppress writes the file directly.
            if (Endpoint.TransactionScopeOption != TransactionScopeOption.Suppress)
            {
                fileStream = TransactedFile.Open(newFileName.FullName, FileMode.Create, FileAccess.Write, FileShare.Write);
            }
            else
            {
                fileStream = newFileName.Open(FileMode.Create, FileAccess.Write, FileShare.Write);
            }

            //make a clone because xmlWriter is automatically disposed after calling, which causes an exception
            using (var basicMessage = message.MarshalMessage(message.Headers.To, MessageVersion))
            using (var xmlWriter = XmlWriter.Create(fileStream, WriterSettings))
            {
                // The marshalled copy is written, not the original message.
                basicMessage.WriteMessage(xmlWriter);
            }
        }

        #endregion
    }
}
