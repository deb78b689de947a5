using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Transactions;

namespace PririRio.DataContracts
{
    /// <summary>
    /// PririRio endpoint declaration: where and how a message is sent or received.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class EndpointInfo
    {
        private string _endpointConfigurationName;

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public EndpointNameEnum EndpointName { get; set; }

        [DataMember]
        public string CustomEndpointName { get; set; }

        [DataMember]
        public TransportTypeEnum TransportType { get; set; }

        [DataMember]
        public ExchangeTypeEnum ExchangeType { get; set; }

        [DataMember]
        public TransactionScopeOption TransactionScopeOption { get; set; }

        /// <summary>
        /// When true, the RoutingHeader is added to the SOAP headers of the message sent here.
        /// </summary>
        [DataMember]
        public bool AddRoutingHeader { get; set; }

        /// <summary>
        /// Name of the configured endpoint to use; unless set, the custom name for a Custom
        /// endpoint and the EndpointName otherwise.
        /// </summary>
        [DataMember]
        public string EndpointConfigurationName
        {
            get
            {
                if (_endpointConfigurationName != null)
                    return _endpointConfigurationName;
                return EndpointName == EndpointNameEnum.Custom ? CustomEndpointName : EndpointName.ToString();
            }
            set { _endpointConfigurationName = value; }
        }

        /// <summary>
        /// Key of the transport factory that serves this endpoint.
        /// </summary>
        public string TransportName
        {
            get { return TransportType.ToString(); }
        }

        /// <summary>
        /// True unless the endpoint suppresses the ambient transaction.
        /// </summary>
        public bool IsTransactional
        {
            get { return TransactionScopeOption != TransactionScopeOption.Suppress; }
        }

        /// <summary>
        /// True when the subscriber answers later on its own (the response is matched to the
        /// request by correlation), not in the reply of the call.
        /// </summary>
        public bool IsCorrelated
        {
            get { return ExchangeType == ExchangeTypeEnum.OneWayRequestResponse || ExchangeType == ExchangeTypeEnum.TwoWayAckRequestResponse; }
        }

        public override string ToString()
        {
            return string.Format("Id: {0}; Address: {1}; EndpointName: {2}; ExchangeType: {3}", Id, Address, EndpointName, ExchangeType);
        }
    }

    /// <summary>
    /// Collection of PririRio endpoints.
    /// </summary>
    [CollectionDataContract(Namespace = StringConstants.PririRioNamespace)]
    public class EndpointInfoCollection : Collection<EndpointInfo>
    {
    }
}
