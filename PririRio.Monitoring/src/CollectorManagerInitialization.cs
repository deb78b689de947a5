/*
 * Lets the collector manager take part in initialization: Initialize only starts its collection
 * timer, and because Start checks for an existing timer, repeated calls create just one.
 */
using PririRio.Initialization.Interfaces;
using PririRio.Monitoring.Interfaces;

namespace PririRio.Monitoring
{
    public class CollectorManagerInitialization : IInitialization
    {
        public CollectorManagerInitialization(ICollectorManager collectorManager)
        {
            CollectorManager = collectorManager;
        }

        ICollectorManager CollectorManager
        {
            get;
            set;
        }

        public void Initialize()
        {
            CollectorManager.Start();
        }
    }
}
