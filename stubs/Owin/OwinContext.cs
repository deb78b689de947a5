// Stand-in for Microsoft.Owin.IOwinContext and its response (package Microsoft.Owin), over an HttpListenerContext.
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.Owin
{
    /// <summary>
    /// Here Request is the HttpListenerRequest itself and the path base is a plain string, while in
    /// Microsoft.Owin they are an IOwinRequest and its PathBase PathString.
    /// </summary>
    public interface IOwinContext
    {
        HttpListenerRequest Request { get; }

        /// <summary>The path the server listens under ("" at the root), as OWIN's request path base.</summary>
        string RequestPathBase { get; }

        IOwinResponse Response { get; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }

        string ContentType { get; set; }

        WebHeaderCollection Headers { get; }

        Stream Body { get; }

        Task WriteAsync(string text);
    }

    public class OwinContext : IOwinContext, IOwinResponse
    {
        private readonly HttpListenerContext _context;

        public OwinContext(HttpListenerContext context, string requestPathBase)
        {
            _context = context;
            RequestPathBase = requestPathBase;
        }

        public HttpListenerRequest Request { get { return _context.Request; } }

        public string RequestPathBase { get; private set; }

        public IOwinResponse Response { get { return this; } }

        public int StatusCode
        {
            get { return _context.Response.StatusCode; }
            set { _context.Response.StatusCode = value; }
        }

        public string ContentType
        {
            get { return _context.Response.ContentType; }
            set { _context.Response.ContentType = value; }
        }

        public WebHeaderCollection Headers { get { return _context.Response.Headers; } }

        public Stream Body { get { return _context.Response.OutputStream; } }

        public Task WriteAsync(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            return Body.WriteAsync(bytes, 0, bytes.Length);
        }
    }
}
