/*
 * Puts the custom dependency resolver in place globally, then registers one JsonSerializer that
 * uses the custom contract resolver.
 */
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PririRio.Logging.Interfaces;

namespace PririRio.Services.SignalR
{
    public class SignalRConfiguration
    {
        public SignalRConfiguration(ILogger logger)
        {
            Logger = logger;
        }

        private ILogger Logger { get; set; }

        public void Configure()
        {
            GlobalHost.DependencyResolver = new SignalRDependencyResolver();
            var settings = new JsonSerializerSettings { ContractResolver = new SignalRContractResolver() };
            var jsonNetSerializer = JsonSerializer.Create(settings);
            // Registered after the resolver is replaced, so it goes into the new resolver; the
            // factory returns the same serializer instance on every call.
            GlobalHost.DependencyResolver.Register(typeof(JsonSerializer), () => jsonNetSerializer);
        }
    }
}
