using System.Configuration;
using System.ComponentModel;

namespace PririRio.ServiceBus
{
	#region Using Directives

	using System.CodeDom.Compiler;

	#endregion

	/// <summary>
	/// Represents a configuration section within a configuration file.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The <see cref="Response"/> is configured by
	/// assigning values to its properties.
	/// </para>
	/// </remarks>
	[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
	public class Response : ConfigurationElement
	{
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string IdPropertyName = "id";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ResponseActionPropertyName = "responseAction";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string ResponseXmlPropertyName = "responseXml";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string BufferSizePropertyName = "bufferSize";

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether the associated <see cref="T:System.Configuration.ConfigurationElement"/> object is read-only.
		/// </summary>
		/// <returns>
		/// true if the associated <see cref="T:System.Configuration.ConfigurationElement"/> object is read-only; otherwise, false.
		/// </returns>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		public override bool IsReadOnly()
		{
			return false;
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
		[Description("The Id.")]
		public string Id
		{
			get
			{
				return ((string)(base[IdPropertyName]));
			}
			set
			{
				base[IdPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(ResponseActionPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		[Description("The ResponseAction.")]
		public string ResponseAction
		{
			get
			{
				return ((string)(base[ResponseActionPropertyName]));
			}
			set
			{
				base[ResponseActionPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(ResponseXmlPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		[Description("The ResponseXml.")]
		public string ResponseXml
		{
			get
			{
				return ((string)(base[ResponseXmlPropertyName]));
			}
			set
			{
				base[ResponseXmlPropertyName] = value;
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(BufferSizePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = 4194304)]
		[Description("The BufferSize.")]
		public int BufferSize
		{
			get
			{
				return ((int)(base[BufferSizePropertyName]));
			}
			set
			{
				base[BufferSizePropertyName] = value;
			}
		}

		public DataContracts.ResponseInfo CreateResponseInfo()
		{
			return new DataContracts.ResponseInfo(Id, ResponseAction, ResponseXml, BufferSize);
		}
	}
}
