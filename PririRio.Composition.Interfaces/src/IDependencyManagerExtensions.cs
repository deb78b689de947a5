/*
 * Gives every IDependencyManager an Initialize step, which resolves an IInitializationManager
 * through that same manager and then runs its Initialize.
 */
namespace PririRio.Composition.Interfaces
{
    using Initialization.Interfaces;
    using Unity;

    public static class IDependencyManagerExtensions
    {
        public static void Initialize(this IDependencyManager dependencyManager)
        {
            var initializationManager = dependencyManager.Resolve<IInitializationManager>();
            initializationManager.Initialize();
        }
    }
}
