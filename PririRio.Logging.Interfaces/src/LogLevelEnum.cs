namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// A list of supported log levels
	/// </summary>
	public enum LogLevelEnum
	{
		/// <summary>
		/// Severity runs from most to least urgent, so the numeric value grows with verbosity.
		/// </summary>
		Error,
		Warning,
		Info,
		Debug,
		Verbose
	}
}
