/*
 * Enables or disables every injected message publisher as a group. Each publisher is called in its
 * own try block, so one that throws is logged and the rest are still processed. A null publisher
 * array makes both methods return without doing anything.
 */
using System;
using System.Reflection;
using PririRio.Logging.Interfaces;
using PririRio.Routing.Interfaces;

namespace PririRio.Routing
{
    public class PublisherManager : IPublisherManager
    {
        private ILogger Logger { get; set; }
        private IMessagePublisher[] MessagePublishers { get; set; }

        public PublisherManager(ILogger logger, IMessagePublisher[] messagePublishers)
        {
            Logger = logger;
            MessagePublishers = messagePublishers;
        }

        public void EnableAll()
        {
            if (MessagePublishers == null)
            {
                return;
            }
            // Publishers are enabled in array order. An exception from Enable is logged and never
            // rethrown to the caller.
            foreach (var messagePublisher in MessagePublishers)
            {
                try
                {
                    messagePublisher.Enable();
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                }

            }
        }

        /// <summary>
        /// Mirrors EnableAll for Disable, with the same null check and per-publisher error logging.
        /// </summary>
        public void DisableAll()
        {
            if (MessagePublishers == null)
            {
                return;
            }
            foreach (var messagePublisher in MessagePublishers)
            {
                try 
                {
                    messagePublisher.Disable();
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }
    }
}
