namespace PririRio.Configuration
{
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Configuration;
	using DataContracts;
	/// <summary>
	/// Publisher configuration node definition class.
	/// </summary>
	public class ServiceBusPublisherConfiguration : ConfigurationElement
	{
		/// <summary>
		/// The Id property name.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		internal const string IdPropertyName = "id";
		/// <summary>
		/// The Endpoints property name.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		internal const string EndpointsPropertyName = "endpoints";
		/// <summary>
		/// The Pipelines property name.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		internal const string PipelinesPropertyName = "pipelines";
		/// <summary>
		/// The Responses property name.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		internal const string ResponsesPropertyName = "responses";
		/// <summary>
		/// The ReceivePorts property name.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		internal const string ReceivePortsPropertyName = "receivePorts";

	


		/// <summary>
		/// Gets a value indicating whether this instance is read only.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
		/// </value>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		public override bool IsReadOnly()
		{
			return false;
		}
		/// <summary>
		/// Gets or sets the Id value.
		/// </summary>
		[ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		[Description(@"The Id.")]
		public virtual string Id
		{
			get
			{
				return (string)base[IdPropertyName];
			}
			set
			{
				base[IdPropertyName] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Endpoints value.
		/// </summary>
		[ConfigurationProperty(EndpointsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		[Description(@"The Endpoints.")]
		public virtual Endpoints Endpoints
		{
			get
			{
				return (Endpoints)base[EndpointsPropertyName];
			}
			set
			{
				base[EndpointsPropertyName] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Pipelines value.
		/// </summary>
		[ConfigurationProperty(PipelinesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		[Description(@"The Pipelines.")]
		public virtual Pipelines Pipelines
		{
			get
			{
				return (Pipelines)base[PipelinesPropertyName];
			}
			set
			{
				base[PipelinesPropertyName] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Responses value.
		/// </summary>
		[ConfigurationProperty(ResponsesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		[Description(@"The Responses.")]
		public virtual Responses Responses
		{
			get
			{
				return (Responses)base[ResponsesPropertyName];
			}
			set
			{
				base[ResponsesPropertyName] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ReceivePorts value.
		/// </summary>
		[ConfigurationProperty(ReceivePortsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
		[Description(@"The ReceivePorts.")]
		public virtual ReceivePorts ReceivePorts
		{
			get
			{
				return (ReceivePorts)base[ReceivePortsPropertyName];
			}
			set
			{
				base[ReceivePortsPropertyName] = value;
			}
		}

		/// <summary>
		/// Creates the endpoint infos.
		/// </summary>
		public IEnumerable<EndpointInfo> CreateEndpointInfos()
		{
			foreach (Endpoint endpoint in Endpoints)
			{
				yield return endpoint.CreateEndpointInfo();
			}
		}
		/// <summary>
		/// Creates the response infos.
		/// </summary>
		public IEnumerable<ResponseInfo> CreateResponseInfos()
		{
			foreach (Response response in Responses)
			{
				yield return response.CreateResponseInfo();
			}
		}
		/// <summary>
		/// Creates the pipeline info.
		/// </summary>
		public IEnumerable<PipelineInfo> CreatePipelineInfos()
		{
			foreach (Pipeline pipeline in Pipelines)
			{
				yield return pipeline.CreatePipelineInfo();
			}
		}


	}

}
