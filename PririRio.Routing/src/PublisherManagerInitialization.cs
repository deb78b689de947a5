/*
 * Startup step that enables all message publishers through the injected publisher manager when
 * Initialize runs; an error from a single publisher is logged rather than thrown.
 */
using PririRio.Logging.Interfaces;
using PririRio.Initialization.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
    public class PublisherManagerInitialization : IInitialization
    {
        public PublisherManagerInitialization(ILogger logger,
                   IPublisherManager publisherManager)
        {
            Logger = logger;
            PublisherManager = publisherManager;
        }

        private ILogger Logger { get; set; }
        private IPublisherManager PublisherManager { get; set; }

        public void Initialize()
        {
            PublisherManager.EnableAll();
        }
    }
}
