/*
 * A MessageFilterTable that also records the DateTime it was created with, so callers can tell
 * when a table was built.
 */
using System;
using System.ServiceModel.Dispatcher;

namespace PririRio.Subscription.Evaluators
{
    public class MessageFilterTableEx<T> : MessageFilterTable<T>
    {
        public MessageFilterTableEx(DateTime timestamp)
        {
            Timestamp = timestamp;
        }

        /// <summary>
        /// Filters added without their own priority get defaultPriority.
        /// </summary>
        public MessageFilterTableEx(DateTime timestamp, int defaultPriority)
            : base(defaultPriority)
        {
            Timestamp = timestamp;
        }

        public DateTime Timestamp { get; private set; } 
    }
}
