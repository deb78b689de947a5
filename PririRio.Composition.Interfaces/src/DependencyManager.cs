namespace PririRio.Composition.Interfaces
{
    using System;
    using Unity;
    using Microsoft.Practices.Unity.Configuration;

    public class DependencyManager
    {
        /// <summary>
        /// Created once on first access; the true flag makes concurrent first reads share one
        /// container. If loading or resolving throws, that exception is cached and rethrown on
        /// every later access.
        /// </summary>
        private static readonly Lazy<IDependencyManager> _instance = new Lazy<IDependencyManager>(() =>
        {
            var unityContainer = new UnityContainer();
            // Registrations come from the application configuration file, so resolution needs them
            // loaded first.
            unityContainer.LoadConfiguration();
            var dependencyManager = unityContainer.Resolve<IDependencyManager>();
            return dependencyManager;
        }, true);

        public static IDependencyManager Instance => _instance.Value;

        /// <summary>
        /// The instance after its initialization has run, once per app domain: under IIS, where no
        /// Main calls Initialize, the service host factories reach the composition through this.
        /// </summary>
        private static readonly Lazy<IDependencyManager> _initializedInstance = new Lazy<IDependencyManager>(() =>
        {
            Instance.Initialize();
            return Instance;
        }, true);

        public static IDependencyManager InitializedInstance => _initializedInstance.Value;
    }
}
