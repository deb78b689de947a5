using System;

namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// Defines an interface for logging
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Logs the specified text.
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="logLevel">The log level.</param>
		/// <param name="text">The text.</param>
		/// <param name="args">The formatting arguments referenced by the text.</param>
		void Log(System.Reflection.MethodBase currentMethod, LogLevelEnum logLevel, string text, params object[] args);
		/// <summary>
		/// Logs an error log item
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="text">The text.</param>
		/// <param name="args">The formatting arguments referenced by the text.</param>
		void LogError(System.Reflection.MethodBase currentMethod, string text, params object[] args);
		/// <summary>
		/// Logs a warning log item
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="text">The text.</param>
		/// <param name="args">The formatting arguments referenced by the text.</param>
		void LogWarning(System.Reflection.MethodBase currentMethod, string text, params object[] args);
		/// <summary>
		/// Logs an info log item
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="text">The text.</param>
		/// <param name="args">The formatting arguments referenced by the text.</param>
		void LogInfo(System.Reflection.MethodBase currentMethod, string text, params object[] args);
		/// <summary>
		/// Logs a debug log item
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="text">The text.</param>
		/// <param name="args">The formatting arguments referenced by the text.</param>
		void LogDebug(System.Reflection.MethodBase currentMethod, string text, params object[] args);
		/// <summary>
		/// Logs a verbose log item.
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="text">The text.</param>
		/// <param name="args">The formatting arguments referenced by the text.</param>
		void LogVerbose(System.Reflection.MethodBase currentMethod, string text, params object[] args);
		/// <summary>
		/// Logs the specified exc.
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="exc">The exc.</param>
		void Log(System.Reflection.MethodBase currentMethod, Exception exc);
		/// <summary>
		/// Logs a transaction event
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		/// <param name="logLevel">The log level.</param>
		/// <param name="transaction">The transaction.</param>
		void Log(System.Reflection.MethodBase currentMethod, LogLevelEnum logLevel, System.Transactions.Transaction transaction);
		/// <summary>
		/// Logs a message related event
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		void Log(System.Reflection.MethodBase currentMethod, MessageData messageData);
		/// <summary>
		/// Logs a log data item
		/// </summary>
		/// <param name="currentMethod">The current method.</param>
		void Log(System.Reflection.MethodBase currentMethod, LogData logData);
	}
}
