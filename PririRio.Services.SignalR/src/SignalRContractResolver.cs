using System;
using System.Reflection;
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json.Serialization;

namespace PririRio.Services.SignalR
{
    /// <summary>
    /// Camel-cases the properties of the application's types sent to SignalR clients; SignalR's own
    /// protocol types keep their names, since its clients read them as written.
    /// </summary>
    public class SignalRContractResolver : IContractResolver
    {
        private readonly Assembly _signalRAssembly = typeof(Hub).Assembly;
        private readonly IContractResolver _camelCaseContractResolver = new CamelCasePropertyNamesContractResolver();
        private readonly IContractResolver _defaultContractResolver = new DefaultContractResolver();

        public JsonContract ResolveContract(Type type)
        {
            if (type.Assembly.Equals(_signalRAssembly))
            {
                return _defaultContractResolver.ResolveContract(type);
            }
            return _camelCaseContractResolver.ResolveContract(type);
        }
    }
}
