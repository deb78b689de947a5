using PririRio.DataContracts;
using PririRio.Routing.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Transport.Interfaces;
using System;
using System.Configuration;
using System.Reflection;
using System.Collections.Generic;

namespace PririRio.Routing.SendPorts
{
	public class TransportManager : ITransportManager
	{
		private TransportManager(ILogger logger)
		{
			TransportFactories = new Dictionary<string, ITransportFactory>();
			Logger   = logger;
		}

		public TransportManager(ILogger logger, ITransportFactory[] transportFactories)
			: this(logger)
		{
			foreach (var transportFactory in transportFactories)
			{
				TransportFactories.Add(transportFactory.TransportName, transportFactory);
			}
		}
	
		public ILogger Logger { get; set; }

		private IDictionary<string, ITransportFactory> TransportFactories { get; set; }

		/// <summary>
		/// Creates a new transport on every call and keeps none, so no message goes through the
		/// client of an endpoint's old address or of another subscriber's endpoint with the same
		/// Id. The caller closes (disposes) it when its send is over, which ends its session.
		/// </summary>
		public ITransport GetOrCreateClient(EndpointInfo key)
		{
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "For Endpoint {0}", key.Address);

			try
			{
				// An unknown transport name fails with ConfigurationErrorsException, which is
				// logged and rethrown like any other failure.
				if (!TransportFactories.ContainsKey(key.TransportName))
					throw new ConfigurationErrorsException(string.Format("Could not find TransportFactory for transport {0}", key.TransportName));

				return TransportFactories[key.TransportName].CreateTransport(key);
			}
			catch(Exception ex)
			{
				Logger.Log(MethodBase.GetCurrentMethod(), ex);
				throw;
			}
		}
	}
}
