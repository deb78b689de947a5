/*
 * Implements every ILogger overload with an empty body, so it can be passed wherever a logger is
 * required and all log calls are silently discarded.
 */
using System;

namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// A logger that does not do logging
	/// </summary>
	public class NullLogger : ILogger
	{
		/// <summary>
		/// The text and args are never read, so no formatting happens here and null or mismatched
		/// arguments cause nothing.
		/// </summary>
		public void Log(System.Reflection.MethodBase currentMethod, LogLevelEnum logLevel, string text, params object[] args) { }
		public void LogError(System.Reflection.MethodBase currentMethod, string text, params object[] args) { }
		public void LogWarning(System.Reflection.MethodBase currentMethod, string text, params object[] args) { }
		public void LogInfo(System.Reflection.MethodBase currentMethod, string text, params object[] args) { }
		public void LogDebug(System.Reflection.MethodBase currentMethod, string text, params object[] args) { }
		public void LogVerbose(System.Reflection.MethodBase currentMethod, string text, params object[] args) { }
		/// <summary>
		/// The exception is dropped here, not rethrown.
		/// </summary>
		public void Log(System.Reflection.MethodBase currentMethod, Exception exc) { }
		public void Log(System.Reflection.MethodBase currentMethod, LogLevelEnum logLevel, System.Transactions.Transaction transaction) { }
		public void Log(System.Reflection.MethodBase currentMethod, MessageData messageData) { }

		/// <summary>
		/// The level carried in logData is ignored, so no level filtering applies.
		/// </summary>
		public void Log(System.Reflection.MethodBase currentMethod, LogData logData) { }
	}
}
