/*
 * Lets a receive-port behavior be declared in configuration: WCF reads the two attributes below
 * and calls CreateBehavior to build a ReceivePortBehavior from them.
 */
using System.ServiceModel.Configuration;
using System.Configuration;
using PririRio.DataContracts;
using System;

namespace PririRio.Hosting
{
    public class ReceivePortBehaviorExtensionElement : BehaviorExtensionElement
    {
        #region Properties

        /// <summary>
        /// Both attributes are required, so configuration that omits either one fails to load
        /// before any behavior is created.
        /// </summary>
        [ConfigurationProperty("publisherId", IsRequired = true)]
        public string PublisherId
        {
            get { return (string)this["publisherId"]; }
            set { this["publisherId"] = value; }
        }

        [ConfigurationProperty("receivePortId", IsRequired = true)]
        public string ReceivePortId
        {
            get { return (string)this["receivePortId"]; }
            set { this["receivePortId"] = value; }
        }

        #endregion

        #region BehaviorExtensionElement implementation

        public override Type BehaviorType
        {
            get { return typeof(ReceivePortBehavior); }
        }

        protected override object CreateBehavior()
        {
            // Each call builds a new info object from the current attribute values.
            return new ReceivePortBehavior(new PublisherReceivePortInfo(PublisherId, ReceivePortId));
        }

        #endregion
    }
}
