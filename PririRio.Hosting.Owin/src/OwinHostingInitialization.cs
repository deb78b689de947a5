using System;
using System.Reflection;
using System.Text;
using System.Web.Http;
using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.ServiceModel;
using PririRio.Services.SignalR;
using PririRio.Services.WebApi;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin.Hosting;
using Owin;

namespace PririRio.Hosting.Owin
{
    /// <summary>
    /// Initializes OWIN (self-host) services, specifically of SignalR and WebAPI.
    /// </summary>
    public class OwinHostingInitialization : IInitialization
    {
        #region Constants

        /// <summary>
        /// Service name used to look up the configured base addresses.
        /// </summary>
        private const string CbrServiceFullName = "PririRio.Services.CbrService";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the OwinHostingInitialization class.
        /// </summary>
        /// <param name="logger">The <see cref="ILogger"/> instance used for logging.</param>
        public OwinHostingInitialization(ILogger logger)
        {
            Logger = logger;
            WebApiConfiguration = new WebApiConfiguration(logger);
            SignalRConfiguration = new SignalRConfiguration(logger);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="ILogger"/> instance used for logging.
        /// </summary>
        /// <value>
        /// The <see cref="ILogger"/> instance used for logging.
        /// </value>
        private ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SignalRConfiguration"/> instance used to configure SignalR.
        /// </summary>
        /// <value>
        /// The <see cref="SignalRConfiguration"/> instance used to configure SignalR.
        /// </value>
        private SignalRConfiguration SignalRConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="WebApiConfiguration"/> instance used to configure WebAPI.
        /// </summary>
        /// <value>
        /// The <see cref="WebApiConfiguration"/> instance used to configure WebAPi.
        /// </value>
        private WebApiConfiguration WebApiConfiguration { get; set; }

        private string BaseAddress { get; set; }

        #endregion

        #region IInitialization

        public void Initialize()
        {
            var addresses = ConfigurationHelper.GetBaseAddresses(CbrServiceFullName);
            // The indexer requires an "http" entry among the configured base addresses for the CBR
            // service.
            var httpBaseAddress = addresses["http"];
            // Strips the WCF service file segment so the OWIN host listens at the site root rather
            // than under the service path. The replace only matches when the address contains that
            // segment with both slashes.
            BaseAddress = httpBaseAddress.ToString().Replace("/CbrService.svc/", "");
            // The returned host handle is not kept, so nothing here stops the listener later.
            WebApp.Start(BaseAddress, Configure);
        }

        #endregion

        #region Methods

        /// <summary>
        /// OWIN configuration and startup.
        /// Sets up SignalR, WebApi and static files in a self-hosted scenario
        /// and logs the WebApi routes.
        /// </summary>
        public void Configure(IAppBuilder appBuilder)
        {
            Logger.LogDebug(MethodBase.GetCurrentMethod(), "Configuring WebApi and SignalR.");
            SignalRConfiguration.Configure();
            // OWIN middleware runs in registration order, so SignalR sees requests first, then Web
            // API, then static files.
            appBuilder.MapSignalR();
            var httpConfiguration = new HttpConfiguration();
            // Routes are registered on this configuration before it is handed to the pipeline,
            // which is why they can be listed below.
            WebApiConfiguration.Configure(httpConfiguration);
            appBuilder.UseWebApi(httpConfiguration);
            appBuilder.UseStaticFiles();
            // Catch-all terminal handler: any request that SignalR, Web API or a static file does
            // not handle gets this plain-text reply, so it must stay last in the pipeline.
            appBuilder.Run((context) =>
            {
                context.Response.ContentType = "text/plain";
                return context.Response.WriteAsync("PririRio Default.");
            });

            var builder = new StringBuilder("WebApi listening on the following routes:");
            builder.AppendLine();
            // With a base address the log shows full URIs built from each route template;
            // otherwise only the raw templates are listed.
            if (!string.IsNullOrEmpty(BaseAddress))
            {
                foreach (var route in httpConfiguration.Routes)
                {
                    var uri = ConfigurationHelper.GetUri(new Uri(BaseAddress, UriKind.Absolute), route.RouteTemplate);
                    builder.AppendLine(uri.ToString());
                }
            }
            else
            {
                foreach (var route in httpConfiguration.Routes)
                {
                    builder.AppendLine(route.RouteTemplate);
                }
            }
            Logger.LogInfo(MethodBase.GetCurrentMethod(), builder.ToString());
        }

        #endregion
    }
}
