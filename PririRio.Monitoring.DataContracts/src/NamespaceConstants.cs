/*
 * Supplies the one XML namespace that the data contracts here use.
 */
namespace PririRio.Monitoring.DataContracts
{
    public class NamespaceConstants
    {
        public const string MonitoringNamespace =
            "http://priririo.codeplex.com/";
    }
}
