/*
 * Ignores every call; the factory hands it out until the category is installed.
 */
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.PerformanceCounters
{
    public class OperationCounterPlaceholder : IOperationCounter
    {
        public void Start()
        {
        }

        public void Abort()
        {
        }

        public void Complete()
        {
        }
    }
}
