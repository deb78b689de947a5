namespace PririRio.Configuration.Interfaces
{
    /// <summary>
    /// The folders that extensions (pipeline content and custom assemblies) are loaded from.
    /// </summary>
    public interface IServiceBusExtensionsConfiguration
    {
        string ContentFolder { get; }

        string CustomAssemblyFolder { get; }
    }
}
