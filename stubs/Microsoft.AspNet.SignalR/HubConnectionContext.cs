// Stand-in for the hub connection types of Microsoft.AspNet.SignalR.Core (HubCallerContext, IHubCallerConnectionContext,
// HubConnectionContext, ClientProxy, ClientHubInvocation): a call on Clients.All is serialized as SignalR's hub
// invocation message with the JsonSerializer registered in GlobalHost and handed to the connection's send delegate.
using System;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; private set; }
    }

    /// <summary>
    /// Only All is offered in this stub, while SignalR's IHubCallerConnectionContext also offers
    /// Caller, Others, Client, Group and related targets, so hub code that calls those will not
    /// compile against this stub.
    /// </summary>
    public interface IHubCallerConnectionContext<T>
    {
        T All { get; }
    }

    public class HubConnectionContext : IHubCallerConnectionContext<object>
    {
        public HubConnectionContext(string hubName, Func<string, Task> send)
        {
            All = new ClientProxy(hubName, send);
        }

        public dynamic All { get; private set; }
    }

    public class ClientProxy : DynamicObject
    {
        private readonly string _hubName;
        private readonly Func<string, Task> _send;

        public ClientProxy(string hubName, Func<string, Task> send)
        {
            _hubName = hubName;
            _send = send;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = Invoke(binder.Name, args);
            return true;
        }

        public Task Invoke(string method, params object[] args)
        {
            var serializer = GlobalHost.DependencyResolver.GetService(typeof(JsonSerializer)) as JsonSerializer ?? JsonSerializer.CreateDefault();
            var writer = new StringWriter();
            serializer.Serialize(writer, new ClientHubInvocation { Hub = _hubName, Method = method, Args = args });
            return _send(writer.ToString());
        }
    }

    public class ClientHubInvocation
    {
        [JsonProperty("H")]
        public string Hub { get; set; }

        [JsonProperty("M")]
        public string Method { get; set; }

        [JsonProperty("A")]
        public object[] Args { get; set; }
    }
}
