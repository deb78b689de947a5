using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// A pipeline: its Id and the components it runs, in order.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class PipelineInfo
    {
        private static readonly DataContractSerializer _dcs = new DataContractSerializer(typeof(PipelineInfo));

        /// <summary>
        /// Inverse of GetByteArray.
        /// </summary>
        public static PipelineInfo CreateFromByteArray(byte[] pipelineInfoByteArray)
        {
            using (var ms = new MemoryStream(pipelineInfoByteArray))
            {
                return _dcs.ReadObject(ms) as PipelineInfo;
            }
        }

        private PipelineInfo()
        {
        }

        public PipelineInfo(string id, IEnumerable<PipelineComponentInfo> pipelineComponents)
        {
            Id = id;
            PipelineComponents = pipelineComponents.ToList();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public List<PipelineComponentInfo> PipelineComponents { get; set; }

        /// <summary>
        /// Get the byte array of the whole PipelineInfo.
        /// </summary>
        public byte[] GetByteArray()
        {
            using (var ms = new MemoryStream())
            {
                _dcs.WriteObject(ms, this);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// A pipeline component: the type to create and the configuration handed to it.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class PipelineComponentInfo
    {
        private PipelineComponentInfo()
        {
        }

        public PipelineComponentInfo(string id, string typeName, bool active, string soapActionFilter, IEnumerable<KeyValuePair<string, string>> configuration)
        {
            Id = id;
            TypeName = typeName;
            Active = active;
            SoapActionFilter = soapActionFilter;
            Configuration = configuration == null ? null : configuration.ToList();
        }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Assembly-qualified name of the component type.
        /// </summary>
        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public string SoapActionFilter { get; set; }

        [DataMember]
        public List<KeyValuePair<string, string>> Configuration { get; set; }
    }
}
