/*
 * Gives a static send port a fixed request endpoint and the reply endpoint that its replies go to.
 */
using PririRio.Configuration;
using PririRio.DataContracts;

namespace PririRio.Routing.SendPorts
{
    public interface IStaticSendPortConfiguration
    {
        EndpointInfo RequestEndpoint { get; set; }

        EndpointInfo ReplyEndpoint { get; set; }
    }
}
