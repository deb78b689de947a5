// Stand-in for Owin.IAppBuilder and the extensions PririRio.Hosting.Owin calls: Run (Microsoft.Owin), UseWebApi
// (Microsoft.AspNet.WebApi.Owin), UseStaticFiles (Microsoft.Owin.StaticFiles) and MapSignalR (Microsoft.AspNet.SignalR.Core,
// here a route that handles nothing). Middleware runs in registration order; each may answer or call the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Hosting;
using Microsoft.Owin;

namespace Owin
{
    public interface IAppBuilder
    {
        IAppBuilder Use(Func<IOwinContext, Func<Task>, Task> middleware);
    }

    public class AppBuilder : IAppBuilder
    {
        private readonly List<Func<IOwinContext, Func<Task>, Task>> _middleware = new List<Func<IOwinContext, Func<Task>, Task>>();

        public IAppBuilder Use(Func<IOwinContext, Func<Task>, Task> middleware)
        {
            _middleware.Add(middleware);
            return this;
        }

        /// <summary>Runs the pipeline from the given middleware on; past the last one the answer is 404.</summary>
        public Task Invoke(IOwinContext context, int index = 0)
        {
            if (index >= _middleware.Count)
            {
                context.Response.StatusCode = 404;
                return Task.FromResult(0);
            }
            return _middleware[index](context, () => Invoke(context, index + 1));
        }
    }

    public static class AppBuilderExtensions
    {
        public static void Run(this IAppBuilder app, Func<IOwinContext, Task> handler)
        {
            app.Use((context, next) => handler(context));
        }

        /// <summary>
        /// In this stub no route is added and no hub can be reached, unlike
        /// Microsoft.AspNet.SignalR, which maps the /signalr endpoint to the registered hubs.
        /// </summary>
        public static IAppBuilder MapSignalR(this IAppBuilder app)
        {
            return app;
        }

        /// <summary>
        /// Hands each request to Web API; a request no route matches goes on to the next middleware.
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            var invoker = new HttpMessageInvoker(new HttpServer(configuration));
            return app.Use(async (context, next) =>
            {
                var listenerRequest = context.Request;
                var request = new HttpRequestMessage(new HttpMethod(listenerRequest.HttpMethod), listenerRequest.Url);
                // Routes are matched below the path the server listens under; error details go to local callers only.
                var policy = configuration.IncludeErrorDetailPolicy;
                request.SetRequestContext(new HttpRequestContext
                {
                    Configuration = configuration,
                    VirtualPathRoot = context.RequestPathBase == "" ? "/" : context.RequestPathBase,
                    Url = new System.Web.Http.Routing.UrlHelper(request),
                    IsLocal = listenerRequest.IsLocal,
                    IncludeErrorDetail = policy == IncludeErrorDetailPolicy.Always || (policy != IncludeErrorDetailPolicy.Never && listenerRequest.IsLocal)
                });
                if (listenerRequest.HasEntityBody)
                {
                    request.Content = new StreamContent(listenerRequest.InputStream);
                }
                foreach (string name in listenerRequest.Headers)
                {
                    var values = listenerRequest.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                    }
                }

                var response = await invoker.SendAsync(request, CancellationToken.None);
                if (response.StatusCode == HttpStatusCode.NotFound && request.Properties.ContainsKey(HttpPropertyKeys.NoRouteMatched))
                {
                    await next();
                    return;
                }

                context.Response.StatusCode = (int)response.StatusCode;
                foreach (var header in response.Headers)
                {
                    context.Response.Headers[header.Key] = string.Join(",", header.Value);
                }
                // Of the content headers, only Content-Type reaches the response in this stub,
                // while Katana's Web API adapter also copies the others, such as
                // Content-Disposition.
                if (response.Content != null)
                {
                    if (response.Content.Headers.ContentType != null)
                    {
                        context.Response.ContentType = response.Content.Headers.ContentType.ToString();
                    }
                    await response.Content.CopyToAsync(context.Response.Body);
                }
            });
        }

        /// <summary>
        /// Serves GET and HEAD requests for files of known type under the current directory.
        /// </summary>
        public static IAppBuilder UseStaticFiles(this IAppBuilder app)
        {
            var root = Path.GetFullPath(".").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return app.Use(async (context, next) =>
            {
                var method = context.Request.HttpMethod;
                var relativePath = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Substring(context.RequestPathBase.Length);
                var path = Path.GetFullPath(Path.Combine(root, relativePath.TrimStart('/')));
                var contentType = System.Web.MimeMapping.GetMimeMapping(path);
                if ((method != "GET" && method != "HEAD") || !path.StartsWith(root) || !File.Exists(path) || contentType == "application/octet-stream")
                {
                    await next();
                    return;
                }

                context.Response.ContentType = contentType;
                // HEAD gets only the content type here, while Microsoft.Owin.StaticFiles also
                // sends length, Last-Modified and ETag headers and answers conditional and range
                // requests, none of which this stub does.
                if (method == "GET")
                {
                    using (var file = File.OpenRead(path))
                    {
                        await file.CopyToAsync(context.Response.Body);
                    }
                }
            });
        }
    }
}
