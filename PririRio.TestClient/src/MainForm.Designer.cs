namespace PririRio.TestClient
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pnlPublisher = new System.Windows.Forms.Panel();
            this.btnCreateExampleMessage = new System.Windows.Forms.Button();
            this.lblTopic = new System.Windows.Forms.Label();
            this.tbTopic = new System.Windows.Forms.TextBox();
            this.lblAction = new System.Windows.Forms.Label();
            this.tbAction = new System.Windows.Forms.TextBox();
            this.btnClearInput = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.tbInput = new System.Windows.Forms.TextBox();
            this.pnlPublisherConfiguration = new System.Windows.Forms.Panel();
            this.btnCreateExampleAdvertisement = new System.Windows.Forms.Button();
            this.btnClearPublishers = new System.Windows.Forms.Button();
            this.dgvPublisher = new System.Windows.Forms.DataGridView();
            this.PublisherId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdvertisementId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdvertisementTopic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdvertisementActionFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdvertisementXPathFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdvertisementAnd = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.AdvertisementPrefix = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdvertisementNamespace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnApplyPublisherConfiguration = new System.Windows.Forms.Button();
            this.pnlSubscriber = new System.Windows.Forms.Panel();
            this.cbShowHeaders = new System.Windows.Forms.CheckBox();
            this.btnClearOutput = new System.Windows.Forms.Button();
            this.tbOutput = new System.Windows.Forms.TextBox();
            this.pnlSubscriberConfiguration = new System.Windows.Forms.Panel();
            this.btnCreateExampleSubscription = new System.Windows.Forms.Button();
            this.btnClearSubscribers = new System.Windows.Forms.Button();
            this.dgvSubscriber = new System.Windows.Forms.DataGridView();
            this.SubscriberId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionQueueName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionTopicFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionActionFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionXPathFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionAnd = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.SubscriptionPrefix = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubscriptionNamespace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnApplySubscriberConfiguration = new System.Windows.Forms.Button();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutPririRioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.whyPririRioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tltXmlMessage = new System.Windows.Forms.ToolTip(this.components);
            this.lblAdvertisements = new System.Windows.Forms.Label();
            this.lblSubscriptions = new System.Windows.Forms.Label();
            this.llblPririRio = new System.Windows.Forms.LinkLabel();
            this.pnlPublisher.SuspendLayout();
            this.pnlPublisherConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPublisher)).BeginInit();
            this.pnlSubscriber.SuspendLayout();
            this.pnlSubscriberConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubscriber)).BeginInit();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPublisher
            // 
            this.pnlPublisher.Controls.Add(this.btnCreateExampleMessage);
            this.pnlPublisher.Controls.Add(this.lblTopic);
            this.pnlPublisher.Controls.Add(this.tbTopic);
            this.pnlPublisher.Controls.Add(this.lblAction);
            this.pnlPublisher.Controls.Add(this.tbAction);
            this.pnlPublisher.Controls.Add(this.btnClearInput);
            this.pnlPublisher.Controls.Add(this.btnSend);
            this.pnlPublisher.Controls.Add(this.tbInput);
            this.pnlPublisher.Controls.Add(this.pnlPublisherConfiguration);
            this.pnlPublisher.Location = new System.Drawing.Point(8, 60);
            this.pnlPublisher.Name = "pnlPublisher";
            this.pnlPublisher.Size = new System.Drawing.Size(428, 402);
            this.pnlPublisher.TabIndex = 0;
            // 
            // btnCreateExampleMessage
            // 
            this.btnCreateExampleMessage.Location = new System.Drawing.Point(96, 372);
            this.btnCreateExampleMessage.Name = "btnCreateExampleMessage";
            this.btnCreateExampleMessage.Size = new System.Drawing.Size(102, 23);
            this.btnCreateExampleMessage.TabIndex = 10;
            this.btnCreateExampleMessage.Text = "Create Example";
            this.tltXmlMessage.SetToolTip(this.btnCreateExampleMessage, "Creates an example message");
            this.btnCreateExampleMessage.UseVisualStyleBackColor = true;
            this.btnCreateExampleMessage.Click += new System.EventHandler(this.btnCreateExampleMessage_Click);
            // 
            // lblTopic
            // 
            this.lblTopic.AutoSize = true;
            this.lblTopic.Location = new System.Drawing.Point(8, 203);
            this.lblTopic.Name = "lblTopic";
            this.lblTopic.Size = new System.Drawing.Size(37, 13);
            this.lblTopic.TabIndex = 7;
            this.lblTopic.Text = "Topic:";
            // 
            // tbTopic
            // 
            this.tbTopic.Location = new System.Drawing.Point(54, 200);
            this.tbTopic.Name = "tbTopic";
            this.tbTopic.Size = new System.Drawing.Size(363, 20);
            this.tbTopic.TabIndex = 6;
            this.tbTopic.Text = "thetopic.subtopic";
            this.tltXmlMessage.SetToolTip(this.tbTopic, "The topic to apply to the message. Optional.");
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new System.Drawing.Point(8, 179);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(40, 13);
            this.lblAction.TabIndex = 5;
            this.lblAction.Text = "Action:";
            // 
            // tbAction
            // 
            this.tbAction.Location = new System.Drawing.Point(54, 176);
            this.tbAction.Name = "tbAction";
            this.tbAction.Size = new System.Drawing.Size(363, 20);
            this.tbAction.TabIndex = 4;
            this.tbAction.Text = "http://messagebus.example/theaction";
            this.tltXmlMessage.SetToolTip(this.tbAction, "The action, to apply to the message. Mandatory.");
            // 
            // btnClearInput
            // 
            this.btnClearInput.Location = new System.Drawing.Point(15, 372);
            this.btnClearInput.Name = "btnClearInput";
            this.btnClearInput.Size = new System.Drawing.Size(75, 23);
            this.btnClearInput.TabIndex = 3;
            this.btnClearInput.Text = "Clear";
            this.tltXmlMessage.SetToolTip(this.btnClearInput, "Clears the input textbox.");
            this.btnClearInput.UseVisualStyleBackColor = true;
            this.btnClearInput.Click += new System.EventHandler(this.btnClearInput_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(339, 372);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(75, 23);
            this.btnSend.TabIndex = 2;
            this.btnSend.Text = "Send";
            this.tltXmlMessage.SetToolTip(this.btnSend, "Sends the xml message, entered in the input textbox.");
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // tbInput
            // 
            this.tbInput.AcceptsReturn = true;
            this.tbInput.AcceptsTab = true;
            this.tbInput.AllowDrop = true;
            this.tbInput.Location = new System.Drawing.Point(11, 226);
            this.tbInput.Multiline = true;
            this.tbInput.Name = "tbInput";
            this.tbInput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbInput.Size = new System.Drawing.Size(406, 140);
            this.tbInput.TabIndex = 1;
            this.tltXmlMessage.SetToolTip(this.tbInput, "The input textbox. The xml message to send. Needs to be valid xml.");
            // 
            // pnlPublisherConfiguration
            // 
            this.pnlPublisherConfiguration.Controls.Add(this.btnCreateExampleAdvertisement);
            this.pnlPublisherConfiguration.Controls.Add(this.btnClearPublishers);
            this.pnlPublisherConfiguration.Controls.Add(this.dgvPublisher);
            this.pnlPublisherConfiguration.Controls.Add(this.btnApplyPublisherConfiguration);
            this.pnlPublisherConfiguration.Location = new System.Drawing.Point(11, 9);
            this.pnlPublisherConfiguration.Name = "pnlPublisherConfiguration";
            this.pnlPublisherConfiguration.Size = new System.Drawing.Size(406, 161);
            this.pnlPublisherConfiguration.TabIndex = 0;
            // 
            // btnCreateExampleAdvertisement
            // 
            this.btnCreateExampleAdvertisement.Location = new System.Drawing.Point(85, 132);
            this.btnCreateExampleAdvertisement.Name = "btnCreateExampleAdvertisement";
            this.btnCreateExampleAdvertisement.Size = new System.Drawing.Size(102, 23);
            this.btnCreateExampleAdvertisement.TabIndex = 9;
            this.btnCreateExampleAdvertisement.Text = "Create Example";
            this.tltXmlMessage.SetToolTip(this.btnCreateExampleAdvertisement, "Creates an example Advertisement");
            this.btnCreateExampleAdvertisement.UseVisualStyleBackColor = true;
            this.btnCreateExampleAdvertisement.Click += new System.EventHandler(this.btnCreateExampleAdvertisement_Click);
            // 
            // btnClearPublishers
            // 
            this.btnClearPublishers.Location = new System.Drawing.Point(4, 132);
            this.btnClearPublishers.Name = "btnClearPublishers";
            this.btnClearPublishers.Size = new System.Drawing.Size(75, 23);
            this.btnClearPublishers.TabIndex = 8;
            this.btnClearPublishers.Text = "Clear";
            this.tltXmlMessage.SetToolTip(this.btnClearPublishers, "Clears all Publisher configurations.");
            this.btnClearPublishers.UseVisualStyleBackColor = true;
            this.btnClearPublishers.Click += new System.EventHandler(this.btnClearPublishers_Click);
            // 
            // dgvPublisher
            // 
            this.dgvPublisher.AllowUserToOrderColumns = true;
            this.dgvPublisher.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPublisher.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PublisherId,
            this.AdvertisementId,
            this.AdvertisementTopic,
            this.AdvertisementActionFilter,
            this.AdvertisementXPathFilter,
            this.AdvertisementAnd,
            this.AdvertisementPrefix,
            this.AdvertisementNamespace});
            this.dgvPublisher.Location = new System.Drawing.Point(4, 4);
            this.dgvPublisher.Name = "dgvPublisher";
            this.dgvPublisher.Size = new System.Drawing.Size(399, 122);
            this.dgvPublisher.TabIndex = 1;
            this.tltXmlMessage.SetToolTip(this.dgvPublisher, "Optional. Use Advertisements if you want PririRio to automatically associate topic" +
                    "(s) to a message.");
            // 
            // PublisherId
            // 
            this.PublisherId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.PublisherId.HeaderText = "PublisherId";
            this.PublisherId.Name = "PublisherId";
            this.PublisherId.ToolTipText = "The Id of the Publisher. Mandatory.";
            this.PublisherId.Width = 84;
            // 
            // AdvertisementId
            // 
            this.AdvertisementId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementId.HeaderText = "AdvertisementId";
            this.AdvertisementId.Name = "AdvertisementId";
            this.AdvertisementId.ToolTipText = "The Id of the Advertisement (Publisher registration of msg-to-topic).  Mandatory.";
            this.AdvertisementId.Width = 108;
            // 
            // AdvertisementTopic
            // 
            this.AdvertisementTopic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementTopic.HeaderText = "Topic";
            this.AdvertisementTopic.Name = "AdvertisementTopic";
            this.AdvertisementTopic.ToolTipText = resources.GetString("AdvertisementTopic.ToolTipText");
            this.AdvertisementTopic.Width = 59;
            // 
            // AdvertisementActionFilter
            // 
            this.AdvertisementActionFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementActionFilter.HeaderText = "ActionFilter";
            this.AdvertisementActionFilter.Name = "AdvertisementActionFilter";
            this.AdvertisementActionFilter.ToolTipText = "The ActionFilter of this Advertisement. Either Action and/or XPath Filter must be" +
                " specified. If specified, must be equal to the SOAP action of the message.";
            this.AdvertisementActionFilter.Width = 84;
            // 
            // AdvertisementXPathFilter
            // 
            this.AdvertisementXPathFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementXPathFilter.HeaderText = "XPathFilter";
            this.AdvertisementXPathFilter.Name = "AdvertisementXPathFilter";
            this.AdvertisementXPathFilter.ToolTipText = "The XPathFilter of this Advertisement. Either Action and/or XPath Filter must be " +
                "specified. If specified, must be a valid XPath expression.";
            this.AdvertisementXPathFilter.Width = 83;
            // 
            // AdvertisementAnd
            // 
            this.AdvertisementAnd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementAnd.FalseValue = "false";
            this.AdvertisementAnd.HeaderText = "And";
            this.AdvertisementAnd.Name = "AdvertisementAnd";
            this.AdvertisementAnd.ToolTipText = "Indicates whether the Action and XPath filters should both evaluate to true.";
            this.AdvertisementAnd.TrueValue = "true";
            this.AdvertisementAnd.Width = 32;
            // 
            // AdvertisementPrefix
            // 
            this.AdvertisementPrefix.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementPrefix.HeaderText = "Prefix";
            this.AdvertisementPrefix.Name = "AdvertisementPrefix";
            this.AdvertisementPrefix.ToolTipText = "The namespace prefix used in the XPathFilter (if any).";
            this.AdvertisementPrefix.Width = 58;
            // 
            // AdvertisementNamespace
            // 
            this.AdvertisementNamespace.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.AdvertisementNamespace.HeaderText = "Namespace";
            this.AdvertisementNamespace.Name = "AdvertisementNamespace";
            this.AdvertisementNamespace.ToolTipText = "The namespace, associated with the namespace prefix (if any).";
            this.AdvertisementNamespace.Width = 89;
            // 
            // btnApplyPublisherConfiguration
            // 
            this.btnApplyPublisherConfiguration.Location = new System.Drawing.Point(328, 132);
            this.btnApplyPublisherConfiguration.Name = "btnApplyPublisherConfiguration";
            this.btnApplyPublisherConfiguration.Size = new System.Drawing.Size(75, 23);
            this.btnApplyPublisherConfiguration.TabIndex = 0;
            this.btnApplyPublisherConfiguration.Text = "Apply";
            this.tltXmlMessage.SetToolTip(this.btnApplyPublisherConfiguration, "Applies the Publisher configuration to PririRio.");
            this.btnApplyPublisherConfiguration.UseVisualStyleBackColor = true;
            this.btnApplyPublisherConfiguration.Click += new System.EventHandler(this.btnApplyPublisherConfiguration_Click);
            // 
            // pnlSubscriber
            // 
            this.pnlSubscriber.Controls.Add(this.cbShowHeaders);
            this.pnlSubscriber.Controls.Add(this.btnClearOutput);
            this.pnlSubscriber.Controls.Add(this.tbOutput);
            this.pnlSubscriber.Controls.Add(this.pnlSubscriberConfiguration);
            this.pnlSubscriber.Location = new System.Drawing.Point(442, 60);
            this.pnlSubscriber.Name = "pnlSubscriber";
            this.pnlSubscriber.Size = new System.Drawing.Size(424, 402);
            this.pnlSubscriber.TabIndex = 1;
            // 
            // cbShowHeaders
            // 
            this.cbShowHeaders.AutoSize = true;
            this.cbShowHeaders.Location = new System.Drawing.Point(99, 376);
            this.cbShowHeaders.Name = "cbShowHeaders";
            this.cbShowHeaders.Size = new System.Drawing.Size(96, 17);
            this.cbShowHeaders.TabIndex = 5;
            this.cbShowHeaders.Text = "Show Headers";
            this.tltXmlMessage.SetToolTip(this.cbShowHeaders, "If true, will write the entire message, including headers, to the Output TextBox." +
                    "");
            this.cbShowHeaders.UseVisualStyleBackColor = true;
            // 
            // btnClearOutput
            // 
            this.btnClearOutput.Location = new System.Drawing.Point(18, 372);
            this.btnClearOutput.Name = "btnClearOutput";
            this.btnClearOutput.Size = new System.Drawing.Size(75, 23);
            this.btnClearOutput.TabIndex = 4;
            this.btnClearOutput.Text = "Clear";
            this.tltXmlMessage.SetToolTip(this.btnClearOutput, "Clears the output textbox.");
            this.btnClearOutput.UseVisualStyleBackColor = true;
            this.btnClearOutput.Click += new System.EventHandler(this.btnClearOutput_Click);
            // 
            // tbOutput
            // 
            this.tbOutput.AcceptsReturn = true;
            this.tbOutput.AcceptsTab = true;
            this.tbOutput.AllowDrop = true;
            this.tbOutput.Location = new System.Drawing.Point(14, 176);
            this.tbOutput.Multiline = true;
            this.tbOutput.Name = "tbOutput";
            this.tbOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbOutput.Size = new System.Drawing.Size(406, 190);
            this.tbOutput.TabIndex = 2;
            this.tltXmlMessage.SetToolTip(this.tbOutput, "The output textbox. Will show any received messages and error messages.");
            // 
            // pnlSubscriberConfiguration
            // 
            this.pnlSubscriberConfiguration.Controls.Add(this.btnCreateExampleSubscription);
            this.pnlSubscriberConfiguration.Controls.Add(this.btnClearSubscribers);
            this.pnlSubscriberConfiguration.Controls.Add(this.dgvSubscriber);
            this.pnlSubscriberConfiguration.Controls.Add(this.btnApplySubscriberConfiguration);
            this.pnlSubscriberConfiguration.Location = new System.Drawing.Point(14, 11);
            this.pnlSubscriberConfiguration.Name = "pnlSubscriberConfiguration";
            this.pnlSubscriberConfiguration.Size = new System.Drawing.Size(406, 159);
            this.pnlSubscriberConfiguration.TabIndex = 0;
            // 
            // btnCreateExampleSubscription
            // 
            this.btnCreateExampleSubscription.Location = new System.Drawing.Point(85, 130);
            this.btnCreateExampleSubscription.Name = "btnCreateExampleSubscription";
            this.btnCreateExampleSubscription.Size = new System.Drawing.Size(102, 23);
            this.btnCreateExampleSubscription.TabIndex = 10;
            this.btnCreateExampleSubscription.Text = "Create Example";
            this.tltXmlMessage.SetToolTip(this.btnCreateExampleSubscription, "Creates an example Subscription");
            this.btnCreateExampleSubscription.UseVisualStyleBackColor = true;
            this.btnCreateExampleSubscription.Click += new System.EventHandler(this.btnCreateExampleSubscription_Click);
            // 
            // btnClearSubscribers
            // 
            this.btnClearSubscribers.Location = new System.Drawing.Point(4, 130);
            this.btnClearSubscribers.Name = "btnClearSubscribers";
            this.btnClearSubscribers.Size = new System.Drawing.Size(75, 23);
            this.btnClearSubscribers.TabIndex = 9;
            this.btnClearSubscribers.Text = "Clear";
            this.tltXmlMessage.SetToolTip(this.btnClearSubscribers, "Clears the Subscriber configurations.");
            this.btnClearSubscribers.UseVisualStyleBackColor = true;
            this.btnClearSubscribers.Click += new System.EventHandler(this.btnClearSubscribers_Click);
            // 
            // dgvSubscriber
            // 
            this.dgvSubscriber.AllowUserToOrderColumns = true;
            this.dgvSubscriber.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSubscriber.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SubscriberId,
            this.SubscriptionId,
            this.SubscriptionQueueName,
            this.SubscriptionTopicFilter,
            this.SubscriptionActionFilter,
            this.SubscriptionXPathFilter,
            this.SubscriptionAnd,
            this.SubscriptionPrefix,
            this.SubscriptionNamespace});
            this.dgvSubscriber.Location = new System.Drawing.Point(4, 2);
            this.dgvSubscriber.Name = "dgvSubscriber";
            this.dgvSubscriber.Size = new System.Drawing.Size(399, 122);
            this.dgvSubscriber.TabIndex = 2;
            this.tltXmlMessage.SetToolTip(this.dgvSubscriber, "Mandatory. Use Subscriptions to receive messages in the Output Textbox.");
            // 
            // SubscriberId
            // 
            this.SubscriberId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriberId.HeaderText = "SubscriberId";
            this.SubscriberId.Name = "SubscriberId";
            this.SubscriberId.ToolTipText = "The Id of the Subscriber. Mandatory.";
            this.SubscriberId.Width = 91;
            // 
            // SubscriptionId
            // 
            this.SubscriptionId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionId.HeaderText = "SubscriptionId";
            this.SubscriptionId.Name = "SubscriptionId";
            this.SubscriptionId.ToolTipText = "The Id of the Subscription. Mandatory.";
            this.SubscriptionId.Width = 99;
            // 
            // SubscriptionQueueName
            // 
            this.SubscriptionQueueName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionQueueName.HeaderText = "QueueName";
            this.SubscriptionQueueName.Name = "SubscriptionQueueName";
            this.SubscriptionQueueName.ToolTipText = "The MSMQ queue name, associated to this subscription. Mandatory. If the Subscript" +
                "ion matches, the message will be sent to this queue.";
            this.SubscriptionQueueName.Visible = false;
            // 
            // SubscriptionTopicFilter
            // 
            this.SubscriptionTopicFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionTopicFilter.HeaderText = "TopicFilter";
            this.SubscriptionTopicFilter.Name = "SubscriptionTopicFilter";
            this.SubscriptionTopicFilter.ToolTipText = "The TopicFilter to apply to the message. Either Topic, or Action and/or XPath Fil" +
                "ter must be specified. Must be a valid Regular Expression.";
            this.SubscriptionTopicFilter.Width = 81;
            // 
            // SubscriptionActionFilter
            // 
            this.SubscriptionActionFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionActionFilter.HeaderText = "ActionFilter";
            this.SubscriptionActionFilter.Name = "SubscriptionActionFilter";
            this.SubscriptionActionFilter.ToolTipText = resources.GetString("SubscriptionActionFilter.ToolTipText");
            this.SubscriptionActionFilter.Width = 84;
            // 
            // SubscriptionXPathFilter
            // 
            this.SubscriptionXPathFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionXPathFilter.HeaderText = "XPathFilter";
            this.SubscriptionXPathFilter.Name = "SubscriptionXPathFilter";
            this.SubscriptionXPathFilter.ToolTipText = resources.GetString("SubscriptionXPathFilter.ToolTipText");
            this.SubscriptionXPathFilter.Width = 83;
            // 
            // SubscriptionAnd
            // 
            this.SubscriptionAnd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionAnd.FalseValue = "false";
            this.SubscriptionAnd.HeaderText = "And";
            this.SubscriptionAnd.Name = "SubscriptionAnd";
            this.SubscriptionAnd.ToolTipText = "Indicates whether the Action and XPath filters should both evaluate to true.";
            this.SubscriptionAnd.TrueValue = "true";
            this.SubscriptionAnd.Width = 32;
            // 
            // SubscriptionPrefix
            // 
            this.SubscriptionPrefix.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionPrefix.HeaderText = "Prefix";
            this.SubscriptionPrefix.Name = "SubscriptionPrefix";
            this.SubscriptionPrefix.ToolTipText = "The namespace prefix used in the XPathFilter (if any).";
            this.SubscriptionPrefix.Width = 58;
            // 
            // SubscriptionNamespace
            // 
            this.SubscriptionNamespace.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SubscriptionNamespace.HeaderText = "Namespace";
            this.SubscriptionNamespace.Name = "SubscriptionNamespace";
            this.SubscriptionNamespace.ToolTipText = "The namespace, associated with the namespace prefix (if any).";
            this.SubscriptionNamespace.Width = 89;
            // 
            // btnApplySubscriberConfiguration
            // 
            this.btnApplySubscriberConfiguration.Location = new System.Drawing.Point(328, 130);
            this.btnApplySubscriberConfiguration.Name = "btnApplySubscriberConfiguration";
            this.btnApplySubscriberConfiguration.Size = new System.Drawing.Size(75, 23);
            this.btnApplySubscriberConfiguration.TabIndex = 1;
            this.btnApplySubscriberConfiguration.Text = "Apply";
            this.tltXmlMessage.SetToolTip(this.btnApplySubscriberConfiguration, "Applies the Subscriber configurations to PririRio. Will automatically create an h" +
                    "ttp endpoint ending in {SubscriberId}/{SubscriptionId}.");
            this.btnApplySubscriberConfiguration.UseVisualStyleBackColor = true;
            this.btnApplySubscriberConfiguration.Click += new System.EventHandler(this.btnApplySubscriberConfiguration_Click);
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(878, 24);
            this.mnuMain.TabIndex = 2;
            this.mnuMain.Text = "menuStrip1";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.usageToolStripMenuItem,
            this.aboutPririRioToolStripMenuItem,
            this.whyPririRioToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // usageToolStripMenuItem
            // 
            this.usageToolStripMenuItem.Name = "usageToolStripMenuItem";
            this.usageToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.usageToolStripMenuItem.Text = "Usage";
            this.usageToolStripMenuItem.Click += new System.EventHandler(this.usageToolStripMenuItem_Click);
            // 
            // aboutPririRioToolStripMenuItem
            // 
            this.aboutPririRioToolStripMenuItem.Name = "aboutPririRioToolStripMenuItem";
            this.aboutPririRioToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.aboutPririRioToolStripMenuItem.Text = "About PririRio";
            this.aboutPririRioToolStripMenuItem.Click += new System.EventHandler(this.aboutPririRioToolStripMenuItem_Click);
            // 
            // whyPririRioToolStripMenuItem
            // 
            this.whyPririRioToolStripMenuItem.Name = "whyPririRioToolStripMenuItem";
            this.whyPririRioToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.whyPririRioToolStripMenuItem.Text = "Why PririRio?";
            this.whyPririRioToolStripMenuItem.Click += new System.EventHandler(this.whyPririRioToolStripMenuItem_Click);
            // 
            // lblAdvertisements
            // 
            this.lblAdvertisements.AutoSize = true;
            this.lblAdvertisements.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvertisements.Location = new System.Drawing.Point(18, 32);
            this.lblAdvertisements.Name = "lblAdvertisements";
            this.lblAdvertisements.Size = new System.Drawing.Size(174, 25);
            this.lblAdvertisements.TabIndex = 3;
            this.lblAdvertisements.Text = "Advertisements";
            this.tltXmlMessage.SetToolTip(this.lblAdvertisements, resources.GetString("lblAdvertisements.ToolTip"));
            // 
            // lblSubscriptions
            // 
            this.lblSubscriptions.AutoSize = true;
            this.lblSubscriptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubscriptions.Location = new System.Drawing.Point(455, 32);
            this.lblSubscriptions.Name = "lblSubscriptions";
            this.lblSubscriptions.Size = new System.Drawing.Size(155, 25);
            this.lblSubscriptions.TabIndex = 4;
            this.lblSubscriptions.Text = "Subscriptions";
            this.tltXmlMessage.SetToolTip(this.lblSubscriptions, resources.GetString("lblSubscriptions.ToolTip"));
            // 
            // llblPririRio
            // 
            this.llblPririRio.AutoSize = true;
            this.llblPririRio.Location = new System.Drawing.Point(23, 469);
            this.llblPririRio.Name = "llblPririRio";
            this.llblPririRio.Size = new System.Drawing.Size(145, 13);
            this.llblPririRio.TabIndex = 5;
            this.llblPririRio.TabStop = true;
            this.llblPririRio.Text = "http://messagebus.example";
            this.llblPririRio.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblPririRio_LinkClicked);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(878, 496);
            this.Controls.Add(this.llblPririRio);
            this.Controls.Add(this.lblSubscriptions);
            this.Controls.Add(this.lblAdvertisements);
            this.Controls.Add(this.pnlSubscriber);
            this.Controls.Add(this.pnlPublisher);
            this.Controls.Add(this.mnuMain);
            this.MainMenuStrip = this.mnuMain;
            this.Name = "MainForm";
            this.Text = "PririRio TestClient";
            this.pnlPublisher.ResumeLayout(false);
            this.pnlPublisher.PerformLayout();
            this.pnlPublisherConfiguration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPublisher)).EndInit();
            this.pnlSubscriber.ResumeLayout(false);
            this.pnlSubscriber.PerformLayout();
            this.pnlSubscriberConfiguration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubscriber)).EndInit();
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlPublisher;
        private System.Windows.Forms.TextBox tbInput;
        private System.Windows.Forms.Panel pnlPublisherConfiguration;
        private System.Windows.Forms.Button btnApplyPublisherConfiguration;
        private System.Windows.Forms.Panel pnlSubscriber;
        private System.Windows.Forms.TextBox tbOutput;
        private System.Windows.Forms.Panel pnlSubscriberConfiguration;
        private System.Windows.Forms.Button btnApplySubscriberConfiguration;
        private System.Windows.Forms.Button btnClearInput;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnClearOutput;
        private System.Windows.Forms.DataGridView dgvPublisher;
        private System.Windows.Forms.DataGridView dgvSubscriber;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.TextBox tbAction;
        private System.Windows.Forms.Label lblTopic;
        private System.Windows.Forms.TextBox tbTopic;
        private System.Windows.Forms.DataGridViewTextBoxColumn PublisherId;
        private System.Windows.Forms.DataGridViewTextBoxColumn AdvertisementId;
        private System.Windows.Forms.DataGridViewTextBoxColumn AdvertisementTopic;
        private System.Windows.Forms.DataGridViewTextBoxColumn AdvertisementActionFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn AdvertisementXPathFilter;
        private System.Windows.Forms.DataGridViewCheckBoxColumn AdvertisementAnd;
        private System.Windows.Forms.DataGridViewTextBoxColumn AdvertisementPrefix;
        private System.Windows.Forms.DataGridViewTextBoxColumn AdvertisementNamespace;
        private System.Windows.Forms.Button btnClearPublishers;
        private System.Windows.Forms.Button btnClearSubscribers;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolTip tltXmlMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriberId;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionId;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionQueueName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionTopicFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionActionFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionXPathFilter;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SubscriptionAnd;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionPrefix;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubscriptionNamespace;
        private System.Windows.Forms.Button btnCreateExampleMessage;
        private System.Windows.Forms.Button btnCreateExampleAdvertisement;
        private System.Windows.Forms.Button btnCreateExampleSubscription;
        private System.Windows.Forms.CheckBox cbShowHeaders;
        private System.Windows.Forms.Label lblAdvertisements;
        private System.Windows.Forms.Label lblSubscriptions;
        private System.Windows.Forms.ToolStripMenuItem usageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutPririRioToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem whyPririRioToolStripMenuItem;
        private System.Windows.Forms.LinkLabel llblPririRio;
    }
}
