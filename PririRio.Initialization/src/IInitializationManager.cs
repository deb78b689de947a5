namespace PririRio.Initialization.Interfaces
{
    /// <summary>
    /// Runs the registered <see cref="IInitialization"/> parts
    /// </summary>
    public interface IInitializationManager
    {
        /// <summary>
        /// Initializes all registered parts.
        /// </summary>
        void Initialize();
    }
}
