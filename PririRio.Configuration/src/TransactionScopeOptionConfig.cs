using System.CodeDom.Compiler;
			
namespace PririRio.Configuration
{
	/// <summary>
	/// The element's TransactionScopeOption enum.
	/// </summary>
	/// <remarks>
	/// Documentation: The elements's TransactionScopeOption enum.
	/// </remarks>
	[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
	public enum TransactionScopeOptionConfig : int
	{
		/// <summary>
		/// The Required enum.
		/// </summary>
		/// <remarks>
		/// Documentation: The Required enum.
		/// </remarks>
		Required = 0,
		
		/// <summary>
		/// The RequiresNew enum.
		/// </summary>
		/// <remarks>
		/// Documentation: The RequiresNew enum.
		/// </remarks>
		RequiresNew = 1,
		
		/// <summary>
		/// The Suppress enum.
		/// </summary>
		/// <remarks>
		/// Documentation: The Suppress enum.
		/// </remarks>
		Suppress = 2

	}
}
