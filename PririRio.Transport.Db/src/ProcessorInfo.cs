namespace PririRio.Transport.Db
{
    /// <summary>
    /// The current process's values that MessageRepositoryHelper records as the processor of an entry
    /// (DataContracts.ProcessorInfo holds them per instance; it has no static defaults).
    /// </summary>
    internal static class ProcessorInfo
    {
        private static readonly DataContracts.ProcessorInfo Current = new DataContracts.ProcessorInfo();

        public static string DefaultMachineName { get { return Current.MachineName; } }

        public static int DefaultProcessId { get { return Current.ProcessId; } }

        public static int DefaultAppDomainId { get { return Current.AppDomainId; } }

        public static string DefaultProcessorId { get { return Current.ToString(); } }
    }
}
