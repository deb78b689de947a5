// Stand-in for System.ServiceModel.Dispatcher.EndpointNameMessageFilter, whose Match throws
// NotImplementedException on Mono. Compiled into PririRio.Subscription.Evaluators, where
// MessageFilterFactory finds it before the framework type.
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace PririRio.Subscription.Evaluators
{
    /// <summary>
    /// Matches messages whose receiving endpoint name, held in the message property the routing
    /// service uses for it, equals the given name.
    /// </summary>
    public class EndpointNameMessageFilter : MessageFilter
    {
        public const string EndpointNamePropertyName = "System.ServiceModel.Routing.EndpointNameMessageFilter.Name";

        public EndpointNameMessageFilter(string endpointName)
        {
            EndpointName = endpointName;
        }

        public string EndpointName { get; private set; }

        public override bool Match(Message message)
        {
            object name;
            return message.Properties.TryGetValue(EndpointNamePropertyName, out name)
                && string.Equals(name as string, EndpointName, StringComparison.Ordinal);
        }

        public override bool Match(MessageBuffer messageBuffer)
        {
            var message = messageBuffer.CreateMessage();
            try
            {
                return Match(message);
            }
            finally
            {
                message.Close();
            }
        }
    }
}
