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
	/// The <see cref="PririRioClientConfigurationSection"/> is configured by
	/// assigning values to its properties.
	/// </para>
	/// </remarks>
	[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
	public class PririRioClientConfigurationSection : ConfigurationSection
	{
		/// <summary>
		/// The name of this section in the app.config.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string PririRioClientConfigurationSectionSectionName = "pririRioClientConfigurationSection";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string XmlnsPropertyName = "xmlns";

		/// <summary>
		/// The name of the property as represented in a configuration file.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		internal const string PririRioClientConfigurationPropertyName = "pririRioClientConfiguration";

		/// <summary>
		/// Gets the <see cref="PririRioClientConfigurationSection"/> instance.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		public static PririRioClientConfigurationSection Instance
		{
			get
			{
				return ((PririRioClientConfigurationSection)(ConfigurationManager.GetSection(PririRioClientConfigurationSectionSectionName)));
			}
		}

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		public string Xmlns
		{
			get
			{
				return ((string)(base[XmlnsPropertyName]));
			}
		}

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
		/// Gets or sets the value of the 'pririRioClientConfiguration' attribute.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
		[ConfigurationProperty(PririRioClientConfigurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		[Description("The PririRioClientConfiguration.")]
		public PririRioClientConfiguration PririRioClientConfiguration
		{
			get
			{
				return ((PririRioClientConfiguration)(base[PririRioClientConfigurationPropertyName]));
			}
			set
			{
				base[PririRioClientConfigurationPropertyName] = value;
			}
		}
	}
}
