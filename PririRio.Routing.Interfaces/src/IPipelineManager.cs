/*
 * Declares four message transforms: inbound requests and outbound responses on a receive port, and
 * outbound requests and inbound responses for a subscription.
 */
using PririRio.DataContracts;

using System.ServiceModel.Channels;

namespace PririRio.Routing.Interfaces {
	public interface IPipelineManager {
        Message ProcessInboundRequest(Message message, ReceivePortDetail receivePortDetail);
        Message ProcessOutboundResponse(Message message, ReceivePortDetail receivePortDetail);
        Message ProcessOutboundRequest(Message message, SubscriptionDetail subscriptionDetail);
        Message ProcessInboundResponse(Message message, SubscriptionDetail subscriptionDetail);
	}
}
