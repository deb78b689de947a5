/*
 * Sets up Web API routing, JSON-only output and dependency resolution on a given HttpConfiguration
 * before the service starts.
 */
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PririRio.Logging.Interfaces;

namespace PririRio.Services.WebApi
{
    public class WebApiConfiguration
    {
        public WebApiConfiguration(ILogger logger)
        {
            this.Logger = logger;
        }

        private ILogger Logger { get; set; }

        public void Configure(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();

            // A URL such as api/MonitoringService/GetCounters selects the controller and action,
            // and id may be left out.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{action}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );

            // With the XML formatter removed, responses are always JSON.
            config.Formatters.Remove(config.Formatters.XmlFormatter);

            var jsonSerializerSettings = config.Formatters.JsonFormatter;
            jsonSerializerSettings.SerializerSettings.Formatting = Formatting.Indented;
            // Property names are camel-cased, so a property called CounterName is sent as
            // counterName.
            jsonSerializerSettings.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            // Controllers and their constructor arguments are then created through the composition
            // container.
            config.DependencyResolver = new WebApiDependencyResolver();
        }
    }
}
