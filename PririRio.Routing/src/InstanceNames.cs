namespace PririRio.Routing
{
    /// <summary>
    /// Names of the container registrations that are looked up by name.
    /// </summary>
    public static class InstanceNames
    {
        public const string WcfTransportFactory = "WcfTransportFactory";
    }
}
