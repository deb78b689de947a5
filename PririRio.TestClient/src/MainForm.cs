/*
 * Lets a user set up publishers and subscribers on the bus from two grids, publish an XML message
 * and watch delivered messages appear in the output box. Grid rows are grouped by Id into
 * dictionaries, turned into request objects and sent through the ServiceBusEnvironment created in
 * the constructor, while sending uses the PublisherClient created there too. Each subscription
 * gets its own hosted endpoint whose MessageHandler raises OnMessageReceived; UpdateUI moves that
 * onto the UI thread and GetMessageXml turns the message into text. Hosts are opened before the
 * subscriber configuration is sent, and ConfigureAsync runs before every publish. Every failure,
 * whether awaited or fire-and-forget, ends up as a line in tbOutput.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using PririRio.ConfigurationService.Interfaces;
using PririRio.DataContracts;
using PririRio.ServiceBus;
using PririRio.ServiceModel;
using PririRio.TestClient.Properties;

namespace PririRio.TestClient
{
    public partial class MainForm : Form
    {
        #region Constructor

        public MainForm()
        {
            // Must run first: the handlers and properties below use controls that
            // InitializeComponent creates.
            InitializeComponent();

            this.ServiceBusEnvironment = new ServiceBusEnvironment(new PririRio.Logging.Interfaces.NullLogger());
            // The publisher client shares the environment's logger, which here is a NullLogger, so
            // nothing is logged.
            this.PublisherClient = new PublisherClient(this.ServiceBusEnvironment.Logger, "PririRio.TestClient");

            // This handler is kept in the MessageHandler property. Each subscription endpoint
            // opened in btnApplySubscriberConfiguration_Click gets its own handler wired to the
            // same callback.
            var messageHandler = new MessageHandler();
            messageHandler.OnMessageReceived += this.MessageHandler_OnMessageReceived;
            this.MessageHandler = messageHandler;
        }

        /// <summary>
        /// The bus calls return tasks: a failed one is written to the output box.
        /// </summary>
        void ServiceBusEnvironment_OnServiceBusException(Task task)
        {
            // OnlyOnFaulted leaves successful tasks silent. The continuation runs off the UI
            // thread, so BeginInvoke posts the append without blocking. GetBaseException unwraps
            // the AggregateException to its innermost cause.
            task.ContinueWith(t => this.BeginInvoke(new Action(() => this.tbOutput.AppendText(t.Exception.GetBaseException().Message + Environment.NewLine))), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Waits for a bus call on the UI thread; a failed one is written to the output box and
        /// gives false.
        /// </summary>
        bool ServiceBusEnvironment_Wait(Func<Task> call)
        {
            try
            {
                // Blocks the UI thread until the task ends. Wait rethrows a failure as an
                // AggregateException, and an exception thrown by call() before it returns a task
                // is caught by the same block.
                call().Wait();
                return true;
            }
            catch (Exception exception)
            {
                this.tbOutput.AppendText(exception.GetBaseException().Message + Environment.NewLine);
                return false;
            }
        }
        #endregion 

        #region Implementation

        void MessageHandler_OnMessageReceived(object sender, MessageEventArgs e)
        {
            // The event can be raised on a service host thread, so all UI work goes through
            // UpdateUI.
            this.UpdateUI(e);
        }

        void UpdateUI(MessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Invoke is synchronous: the handler's thread waits while UpdateUI re-enters on
                // the UI thread, where InvokeRequired is false and the else branch appends the
                // text.
                this.Invoke(new UpdateUIDelegate(this.UpdateUI), e);
            }
            else
            {
                // The To header carries the address the message reached, which tells which
                // subscription endpoint received it.
                this.tbOutput.AppendText("Received from: " + e.Message.Headers.To.AbsoluteUri + Environment.NewLine);
                // The message is written here, and a WCF Message can be written only once, so it
                // cannot be read again afterwards.
                string messageXml = this.GetMessageXml(e.Message);
                this.tbOutput.AppendText(messageXml);
                this.tbOutput.AppendText(Environment.NewLine);
            }
        }

        string GetMessageXml(System.ServiceModel.Channels.Message message)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    // Indented formatting only affects how the text looks in the output box; the
                    // UTF-8 encoding decides how StreamReader reads it back.
                    xmlWriter.Formatting = Formatting.Indented;

					// Checked writes the whole envelope with its headers; unchecked writes only
					// the body element.
					if (this.cbShowHeaders.Checked)
					{
						message.WriteMessage(xmlWriter);
					}
					else
					{
						message.WriteBody(xmlWriter);
					}
					// Flush pushes buffered text into the stream, and Seek rewinds it; without
					// either, ReadToEnd would return nothing or a partial message.
					xmlWriter.Flush();
					memoryStream.Seek(0, SeekOrigin.Begin);

					using (var reader = new StreamReader(memoryStream))
					{
						var result = reader.ReadToEnd();
						return result;
					}
                }
            }
        }
        #endregion

        #region Properties

        private IMessageHandler MessageHandler { get; set; }

        public ServiceBusEnvironment ServiceBusEnvironment { get; set; }

        public PublisherClient PublisherClient { get; set; }
        #endregion 

        #region Events

        void btnClearInput_Click(object sender, EventArgs e)
        {
            this.tbInput.Clear();
        }

        void btnClearOutput_Click(object sender, EventArgs e)
        {
            this.tbOutput.Clear();
        }

        void btnApplyPublisherConfiguration_Click(object sender, EventArgs e)
        {
            var publishers = new Dictionary<string, PublisherInfo>();
            foreach (DataGridViewRow row in this.dgvPublisher.Rows)
            {
                // A row with no PublisherId is skipped silently, including the grid's blank
                // new-row placeholder.
                if (row.Cells["PublisherId"].Value == null)
                {
                    continue;
                }

                var publisherId = (string)row.Cells["PublisherId"].Value;

                PublisherInfo publisher = null;
                // Rows sharing a PublisherId merge into one publisher. For example, two rows both
                // with "p1" yield one PublisherInfo holding two advertisements.
                if (!publishers.ContainsKey(publisherId))
                {
                    publisher = new PublisherInfo(publisherId);
                    publishers.Add(publisher.Id, publisher);
                }
                else
                {
                    publisher = publishers[publisherId];
                }

                if (row.Cells["AdvertisementPrefix"].Value != null &&
                    row.Cells["AdvertisementNamespace"].Value != null)
                {
                    var ns = new NamespaceInfo(
                        (string)row.Cells["AdvertisementPrefix"].Value,
                        (string)row.Cells["AdvertisementNamespace"].Value);
                    // Namespaces are keyed by prefix, so a later row reusing a prefix replaces the
                    // earlier namespace for that publisher.
                    publisher.NamespaceInfoDictionary[ns.Prefix] = ns;
                }

                // Convert.ToBoolean maps an untouched checkbox cell (null) to false and the
                // column's "true"/"false" strings to their values.
                var clientAdv = new ClientAdvertisementInfo
                {
                    Id = (string)row.Cells["AdvertisementId"].Value,
                    ActionFilter = (string)row.Cells[
                    "AdvertisementActionFilter"].Value,
                    XPathFilter =
                    (string)row.Cells["AdvertisementXPathFilter"].Value,
                    ActionAndXPath = Convert.ToBoolean(row.Cells["AdvertisementAnd"].Value),
                    TopicName = (string)row.Cells["AdvertisementTopic"].Value
                };

                // The receive port below refers to the advertisement's filter, so a row needs one.
                if (clientAdv.AdvertisementFilters.Count == 0)
                {
                    this.tbOutput.AppendText("Either Action or XPathFilter must be specified." + Environment.NewLine);
                    continue;
                }

                // This version's publisher registers a receive port that refers to the
                // advertisement's filter; the filters go with the publisher.
                publisher.AddFilterInfos(clientAdv.AdvertisementFilters);
                // Registered under the publisher and advertisement Ids, along with the
                // advertisement's response settings.
                publisher.AddReceivePortInfo(new ReceivePortDetail(publisherId, clientAdv.Id, null, null), clientAdv.ResponseId, clientAdv.GenerateDefaultResponse);
                // Runs after the receive port registration, because it looks up the entry for this
                // advertisement's Id.
                publisher.InfoDictionary[clientAdv.Id].AddFilterIds(clientAdv.AdvertisementFilter);
            }

            // If every row was skipped, this still sends a request, with an empty publisher
            // collection.
            var request = new AddOrUpdatePublishersRequest(publishers.Values);
            // Run as a task, so that a call failing before it returns its task is reported too.
			this.ServiceBusEnvironment_OnServiceBusException(Task.Factory.StartNew(() => this.ServiceBusEnvironment.AddOrUpdatePublishersAsync(request)).Unwrap());
        }

        void btnApplySubscriberConfiguration_Click(object sender, EventArgs e)
        {
            var subscribers = new Dictionary<string, Subscriber>();
            foreach (DataGridViewRow row in this.dgvSubscriber.Rows)
            {
                // The new-row placeholder is skipped explicitly. Unlike the publisher grid, a row
                // missing either Id is reported instead of dropped quietly.
                if (row.IsNewRow)
                {
                    continue;
                }

                if (row.Cells["SubscriberId"].Value == null)
                {
                    this.tbOutput.AppendText("Need to fill in the SubscriberId.");
                    continue;
                }

                if (row.Cells["SubscriptionId"].Value == null)
                {
                    this.tbOutput.AppendText("Need to fill in the SubscriptionId.");
                    continue;
                }

                var subscriberId = (string)row.Cells["SubscriberId"].Value;
                var subscriptionId = (string)row.Cells["SubscriptionId"].Value;

                // Subscriber Id goes in {0} and subscription Id in {1}. For example, "s1" and "x"
                // give a local address ending in s1/x/, matching the Apply button's tooltip.
                string address = string.Format(this.subscriberAddressFormat, subscriberId, subscriptionId);

                Subscriber subscriber = null;
                // As with publishers, rows with the same SubscriberId are grouped into one
                // Subscriber with several endpoints and subscriptions.
                if (!subscribers.ContainsKey(subscriberId))
                {
                    subscriber = new Subscriber { Id = subscriberId };
                    subscribers.Add(subscriber.Id, subscriber);
                }
                else
                {
                    subscriber = subscribers[subscriberId];
                }

                // Each subscription gets its own one-way basic HTTP endpoint. Its Id is the
                // subscription Id plus "_Endpoint", so "x" becomes "x_Endpoint", and the
                // subscription's EndpointId points back to it.
                var subscriptionEndpoint = new EndpointInfo
                {
                    Id = subscriptionId + "_Endpoint",
					Address = address,
                    EndpointName = EndpointNameEnum.BasicHttpEndpoint,
					ExchangeType = ExchangeTypeEnum.OneWay
                };

                subscriber.Endpoints.Add(subscriptionEndpoint);

                if (row.Cells["SubscriptionPrefix"].Value != null &&
                    row.Cells["SubscriptionNamespace"].Value != null)
                {
                    var ns = new NamespaceInfo(
                        (string)row.Cells["SubscriptionPrefix"].Value,
                        (string)row.Cells["SubscriptionNamespace"].Value);
                    // Namespaces are appended to a list here, so one subscriber can collect
                    // repeated prefixes from several rows.
                    subscriber.Namespaces.Add(ns);
                }

                var sub = new ClientSubscriptionInfo
                {
                    Id = (string)row.Cells["SubscriptionId"].Value,
                    ActionFilter = (string)row.Cells[
                    "SubscriptionActionFilter"].Value,
                    XPathFilter =
                    (string)row.Cells["SubscriptionXPathFilter"].Value,
                    ActionAndXPath = Convert.ToBoolean(row.Cells["SubscriptionAnd"].Value),
                    TopicFilter = (string)row.Cells["SubscriptionTopicFilter"].Value,
                    EndpointId = subscriptionEndpoint.Id
                };

                subscriber.Subscriptions.Add(sub);
            }

            // When no row is valid, nothing is hosted and no request is sent.
            if (subscribers.Count > 0)
            {
                foreach (var subscriber in subscribers.Values)
                {
                    // Any host already open for this subscriber is closed first, so applying twice
                    // rebuilds it with the current endpoints instead of conflicting with the old
                    // one.
                    // A subscriber service hosts one endpoint, keyed by its handler's Id.
                    foreach (var endpoint in subscriber.Endpoints)
                    {
                        var messageHandler = new MessageHandler { Id = endpoint.Id };
                        messageHandler.OnMessageReceived += this.MessageHandler_OnMessageReceived;
                        // Both calls block, and a failure in either is only written out; the loop
                        // goes on with the next endpoint.
                        this.ServiceBusEnvironment_Wait(() => this.ServiceBusEnvironment.TryCloseServiceHost(endpoint.Id));
                        this.ServiceBusEnvironment_Wait(() => this.ServiceBusEnvironment.TryCreateAndOpenServiceHostAsync(messageHandler, endpoint));
                    }
                }

                // The client-side request is converted into a subscriber configuration before
                // being wrapped in the bus request. It is sent only after the hosts were opened.
                var req = new AddOrUpdateSubscribersRequest(new AddOrUpdateClientSubscribersRequest(subscribers.Values).CreateSubscriberConfiguration());

                this.ServiceBusEnvironment_OnServiceBusException(Task.Factory.StartNew(() => this.ServiceBusEnvironment.AddOrUpdateSubscribersAsync(req)).Unwrap());
            }
        }

        void btnSend_Click(object sender, EventArgs e)
        {
            // The three values are read before any blocking call, so edits made during the send
            // are not picked up.
            var input = this.tbInput.Text;
            var action = this.tbAction.Text;
            var topic = this.tbTopic.Text;

            // The input text must be well-formed XML; a parse failure surfaces from XmlReader
            // while the message is being sent, and ends in the output box.
            using (var stringReader = new StringReader(input))
            using (var reader = XmlReader.Create(stringReader))
            {
                // The publisher is configured on every send, and publishing is attempted only if
                // that succeeded. Both waits finish before the using blocks dispose the reader
                // that PublishMessageAsync consumes.
                if (this.ServiceBusEnvironment_Wait(() => this.PublisherClient.ConfigureAsync()))
                {
                    this.ServiceBusEnvironment_Wait(() => this.PublisherClient.PublishMessageAsync(reader, action, topic));
                }
            }
        }

        void btnClearPublishers_Click(object sender, EventArgs e)
        {
            DialogResult answer =
                MessageBox.Show(
                    "This will delete ALL Publishers (and information related to them), even those NOT created with this Test Client. Proceed?",
                    string.Empty,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning);

            if (answer == DialogResult.OK)
            {
				// The grid is cleared only after the bus confirms the removal, so a failed call
				// leaves the rows in place for another try.
				if (this.ServiceBusEnvironment_Wait(() => this.ServiceBusEnvironment.RemoveAllPublishersAsync()))
                {
                    this.dgvPublisher.Rows.Clear();
                }
            }
        }

        void btnClearSubscribers_Click(object sender, EventArgs e)
        {
            DialogResult answer =
                MessageBox.Show(
                    "This will delete ALL Subscribers (and information related to them), even those NOT created with this Test Client. Proceed?",
                    string.Empty,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning);

            if (answer == DialogResult.OK)
            {
				// Same rule as for publishers: the rows stay when the removal fails.
				if (this.ServiceBusEnvironment_Wait(() => this.ServiceBusEnvironment.RemoveAllSubscribersAsync()))
                {
                    this.dgvSubscriber.Rows.Clear();
                }
            }
        }

        void btnCreateExampleAdvertisement_Click(object sender, EventArgs e)
        {
            // Rows.Add() returns the index of the new row, which is placed before the new-row
            // placeholder. That lets the cells be filled by name.
            int index = this.dgvPublisher.Rows.Add();
            DataGridViewRow row = this.dgvPublisher.Rows[index];

            row.Cells["PublisherId"].Value = Guid.NewGuid().ToString();
            row.Cells["AdvertisementId"].Value = Guid.NewGuid().ToString();
            row.Cells["AdvertisementTopic"].Value = "TopicA";
            // No ActionFilter is set, so this example relies on the XPath filter alone. The ns1
            // prefix is bound by the Prefix and Namespace cells set below.
            row.Cells["AdvertisementXPathFilter"].Value = "//ns1:MyRequest/ns1:MyCategory = 'A'";
            row.Cells["AdvertisementPrefix"].Value = "ns1";
            row.Cells["AdvertisementNamespace"].Value = "http://MyNamespace/";
        }

        void btnCreateExampleSubscription_Click(object sender, EventArgs e)
        {
            int index = this.dgvSubscriber.Rows.Add();
            DataGridViewRow row = this.dgvSubscriber.Rows[index];

            row.Cells["SubscriberId"].Value = Guid.NewGuid().ToString();
            row.Cells["SubscriptionId"].Value = Guid.NewGuid().ToString();
            // The topic filter is "TopicA", the same topic the example advertisement and example
            // message use, so the three examples line up.
            row.Cells["SubscriptionTopicFilter"].Value = "TopicA";
        }

        void btnCreateExampleMessage_Click(object sender, EventArgs e)
        {
            this.tbInput.Clear();
            // The root element's default namespace is the one the example advertisement binds to
            // ns1, and MyCategory is "A", as its XPath filter compares.
            this.tbInput.AppendText("<MyRequest xmlns=\"http://MyNamespace/\">" + Environment.NewLine);
            this.tbInput.AppendText("\t<MyCategory>A</MyCategory>" + Environment.NewLine);
            this.tbInput.AppendText("</MyRequest>");

            this.tbAction.Text = "http://MyNamespace/MyCategory/";
            this.tbTopic.Text = "TopicA";
        }

        void usageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string helpText = Resources.HelpText;
            MessageBox.Show(this, helpText, "Usage guidelines", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        void aboutPririRioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string helpText = Resources.AboutPririRio;
            MessageBox.Show(this, helpText, "About PririRio", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        void whyPririRioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string helpText = Resources.WhyPririRio;
            MessageBox.Show(this, helpText, "Why PririRio?", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        void llblPririRio_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var startInfo = new ProcessStartInfo("http://messagebus.example/");
            // Starting a process with a URL hands it to the system's default handler for that
            // link.
            Process.Start(startInfo);
        }
        #endregion

        #region Data members

        /// <summary>
        /// Used by string.Format in btnApplySubscriberConfiguration_Click, with the subscriber Id
        /// as {0} and the subscription Id as {1}.
        /// </summary>
        readonly string subscriberAddressFormat = "http://localhost/{0}/{1}/";

        /// <summary>
        /// Lets UpdateUI pass itself to Control.Invoke when called off the UI thread.
        /// </summary>
        private delegate void UpdateUIDelegate(MessageEventArgs e);
        #endregion
    }
}
