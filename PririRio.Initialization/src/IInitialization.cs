namespace PririRio.Initialization.Interfaces
{
    /// <summary>
    /// A part that is set up once at startup
    /// </summary>
    public interface IInitialization
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();
    }
}
