/*
 * Gives the Help menu texts by key from the assembly's embedded resources, looking each string up
 * again on every read.
 */
namespace PririRio.TestClient.Properties
{
    using System.Resources;

    /// <summary>
    /// The texts of the Help menu, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// ResourceManager(Type) uses the type's full name as the resource base name; a missing key
        /// makes GetString return null.
        /// </summary>
        static readonly ResourceManager ResourceManager = new ResourceManager(typeof(Resources));

        internal static string HelpText { get { return ResourceManager.GetString("HelpText"); } }

        internal static string AboutPririRio { get { return ResourceManager.GetString("AboutPririRio"); } }

        internal static string WhyPririRio { get { return ResourceManager.GetString("WhyPririRio"); } }
    }
}
