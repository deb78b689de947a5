/*
 * Describes a publisher whose receive ports live in the base class's InfoDictionary, plus a
 * case-insensitive dictionary of prepared responses keyed by id. The private constructor, the
 * public constructor and the OnDeserialized callback each run Init, which points every receive
 * port back at this publisher and creates the response dictionary when it is still null.
 * AddReceivePortInfo builds ports that already carry that back-reference, and PurgeExpired removes
 * ports whose expiry time has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Contains all information about a particular publisher application.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class PublisherInfo : EvaluationElement<ReceivePortInfo, ReceivePortDetail>
    {
        private PublisherInfo()
        {
            Init();
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        public PublisherInfo(string id, bool isStatic = false,
            IEnumerable<EndpointInfo> endpointInfos = null, IEnumerable<PipelineInfo> pipelineInfos = null,
            IEnumerable<ResponseInfo> responseInfos = null,
            IEnumerable<ReceivePortInfo> infos = null,
            DateTime? modificationDateTimeUtc = null)
            : base(id, isStatic, endpointInfos: endpointInfos, pipelineInfos: pipelineInfos, infos: infos, modificationDateTimeUtc: modificationDateTimeUtc)
        {
            Init();
            if (responseInfos != null)
            {
                foreach (var responseInfo in responseInfos)
                {
                    // Runs after Init, so the dictionary exists; each response is keyed by its own
                    // Id.
                    ResponseInfoDictionary.Add(responseInfo.Id, responseInfo);
                }
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so the back-references and the
            // response dictionary are restored here once the members have been read.
            Init();
        }

        private void Init()
        {
            foreach (var receivePortInfo in InfoDictionary.Values)
            {
                receivePortInfo.PublisherInfo = this;
            }
            if (ResponseInfoDictionary == null)
            {
                // The null check keeps a deserialized dictionary intact and only fills in one that
                // was absent.
                ResponseInfoDictionary = new CaseInsensitiveStringDictionary<ResponseInfo>();
            }
        }

        #region Properties

        /// <summary>
        /// Response dictionary.
        /// </summary>
        [DataMember]
        public CaseInsensitiveStringDictionary<ResponseInfo> ResponseInfoDictionary { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Add ReceivePort element.
        /// </summary>
        public void AddReceivePortInfo(ReceivePortDetail detail, string responseId = null, bool generateDefaultResponse = false)
        {
            var receivePortInfo = new ReceivePortInfo(this, detail, responseId, generateDefaultResponse);
            InfoDictionary.Add(receivePortInfo.Id, receivePortInfo);
        }

        /// <summary>
        /// Remove the expired ReceivePort's element from the dictionary.
        /// </summary>
        public override void PurgeExpired(DateTime utcNow)
        {
            // ToArray snapshots the values so entries can be removed inside the loop without
            // changing the collection being enumerated.
            foreach (var receivePortInfo in InfoDictionary.Values.ToArray())
            {
                // Strict less-than: a port expiring exactly at utcNow survives this pass and is
                // removed on a later call.
                if (receivePortInfo.Detail.ExpiryDateTimeUtc < utcNow)
                {
                    InfoDictionary.Remove(receivePortInfo.Detail.Id);
                }
            }
        }

        #endregion
    }
}
