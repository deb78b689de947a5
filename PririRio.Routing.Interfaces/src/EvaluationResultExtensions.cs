using System.Collections.Generic;
using PririRio.DataContracts;
using PririRio.Subscription.Interfaces;
using System.Linq;

namespace PririRio.Routing.Interfaces
{
    public static class EvaluationResultExtensions
    {
        #region Public Methods

        /// <summary>
        /// Deferred: each enumeration builds new RoutedMessage instances, and all of them reference
        /// the same ser.MessageWrapper.
        /// </summary>
        public static IEnumerable<RoutedMessage> GetRoutedMessages(this EvaluationResult ser)
        {
            return from routingHeader in ser.GetRoutingHeaders() select new RoutedMessage(ser.MessageWrapper, routingHeader);
        }

        public static IEnumerable<RoutingHeader> GetRoutingHeaders(this EvaluationResult ser)
        {
            // At most one header is produced per delivery info, in dictionary value order.
            foreach (var deliveryInfo in ser.DeliveryInfoDictionary.Values)
            {
                switch (deliveryInfo.SubscriptionDetail.DeliveryMode)
                {
                    // Anycast delivers to one endpoint only, so it produces a single header for
                    // the first endpoint, whatever the number of endpoints.
                    case DeliveryModeEnum.Anycast:
                        foreach (var endpointInfo in deliveryInfo.EndpointInfoCollection.Take(1))
                        {
                            yield return
                                new RoutingHeader(ser.CorrelationId, deliveryInfo.SubscriptionDetail, endpointInfo);
                        }
                        break;

                    // Every other mode produces a single header that carries the whole endpoint
                    // collection.
                    default:
                        yield return
                            new RoutingHeader(ser.CorrelationId, deliveryInfo.SubscriptionDetail, (IEnumerable<EndpointInfo>)deliveryInfo.EndpointInfoCollection);
                        break;
                }
            }
        }

        #endregion
    }
}
