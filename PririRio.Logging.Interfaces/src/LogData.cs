namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// Holds contents of log data
	/// </summary>
	public class LogData 
	{
		/// <summary>
		/// Constructor to create log data
		/// </summary>
		/// <param name="text">The text to log</param>
		/// <param name="logLevel">The log level.</param>
		public LogData(string text, LogLevelEnum logLevel)
		{
			// Values are stored as given with no null check, and the private setters keep an entry
			// fixed after construction.
			Text = text;
			LogLevel = logLevel;
		}

		/// <summary>
		/// Text to log
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// The log level
		/// </summary>
		public LogLevelEnum LogLevel { get; private set; }
	}
}
