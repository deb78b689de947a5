/*
 * Declares the calls that mark an operation as starting, aborting or completing.
 */
namespace PririRio.PerformanceCounters.Interfaces
{
    public interface IOperationCounter
    {
        void Start();
        void Abort();
        void Complete();
    }
}
