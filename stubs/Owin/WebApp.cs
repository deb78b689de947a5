// Stand-in for Microsoft.Owin.Hosting.WebApp (package Microsoft.Owin.Hosting with Microsoft.Owin.Host.HttpListener):
// builds the pipeline with the startup and serves it with System.Net.HttpListener until disposed.
using System;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Owin;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        public static IDisposable Start(string url, Action<IAppBuilder> startup)
        {
            var app = new AppBuilder();
            startup(app);
            var uri = new Uri((url.EndsWith("/") ? url : url + "/").Replace("://+", "://localhost").Replace("://*", "://localhost"));
            // Listens on every address of the port: under Mono an HttpListener bound to one address
            // keeps WCF's wildcard http listeners off the same port, which http.sys lets them share.
            var listener = new HttpListener();
            listener.Prefixes.Add(uri.Scheme + "://+:" + uri.Port + uri.AbsolutePath);
            listener.Start();
            var pathBase = uri.AbsolutePath.TrimEnd('/');
            Task.Run(() => Listen(listener, app, pathBase));
            return listener;
        }

        private static async Task Listen(HttpListener listener, AppBuilder app, string pathBase)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var ignored = Task.Run(() => Handle(context, app, pathBase));
            }
        }

        private static async Task Handle(HttpListenerContext context, AppBuilder app, string pathBase)
        {
            try
            {
                await app.Invoke(new OwinContext(context, pathBase));
            }
            catch (Exception)
            {
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
