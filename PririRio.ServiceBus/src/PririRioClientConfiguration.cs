using System.Configuration;
using System.ComponentModel;

namespace PririRio.ServiceBus
{
	#region Using Directives

	using System.CodeDom.Compiler;

	#endregion

	/// <summary>
	/// Represents a configuration element within a configuration file.
	/// </summary>
	/// <remarks>
	/// The <see cref="PririRioClientConfiguration"/> element 
	/// is configured by assigning values to its properties.
	/// </remarks>
	[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
	public class PririRioClientConfiguration : ConfigurationElement
	{
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string PririRioEndpointPropertyName = "pririRioEndpoint";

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

		/// <summary>
		/// Gets or sets the value of the 'pririRioEndpoint' attribute.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(PririRioEndpointPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		[Description("The PririRio endpoint., which can be used for ConfigurationService Messages and message publication.")]
		public Endpoint PririRioEndpoint
		{
			get
			{
				return ((Endpoint) (base[PririRioEndpointPropertyName]));
			}
			set
			{
				base[PririRioEndpointPropertyName] = value;
			}
		}
	}
}
