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
		/// <summary>
		/// Keyed by endpoint Id, ignoring case, through EndpointInfoComparer.
		/// </summary>
		private readonly Dictionary<EndpointInfo,ITransport> Transports = new Dictionary<EndpointInfo, ITransport>(new EndpointInfoComparer());
		private readonly object _transportsLockObject = new object();
		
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
		/// Looks up the dictionary without the lock first, then checks again under the lock before
		/// creating a transport.
		/// </summary>
		public ITransport GetOrCreateClient(EndpointInfo key)
		{
			Logger.LogDebug(MethodBase.GetCurrentMethod(), "For Endpoint {0}", key.Address);

			try
			{
				ITransport transport;
				if (!this.Transports.TryGetValue(key, out transport))
				{
					// An unknown transport name fails with ConfigurationErrorsException, which is
					// logged and rethrown like any other failure.
					if (!TransportFactories.ContainsKey(key.TransportName))
						throw new ConfigurationErrorsException(string.Format("Could not find TransportFactory for transport {0}", key.TransportName));

					lock (_transportsLockObject)
					{
						if(!this.Transports.TryGetValue(key, out transport))
						{
							transport = TransportFactories[key.TransportName].CreateTransport(key);
						}
					}
				}

				return transport;
			}
			catch(Exception ex)
			{
				Logger.Log(MethodBase.GetCurrentMethod(), ex);
				throw;
			}
		}
	}
}
