using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Identifies the process that handles a message: machine, process and AppDomain.
    /// </summary>
    [DataContract(Namespace = StringConstants.PririRioNamespace)]
    public class ProcessorInfo
    {
        /// <summary>
        /// Takes the values of the current process.
        /// </summary>
        public ProcessorInfo()
        {
            MachineName = Environment.MachineName;
            ProcessId = Process.GetCurrentProcess().Id;
            AppDomainId = AppDomain.CurrentDomain.Id;
        }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int ProcessId { get; set; }

        [DataMember]
        public int AppDomainId { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", MachineName, ProcessId, AppDomainId);
        }
    }
}
