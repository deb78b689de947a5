/*
 * Adapts the ILogger interface onto one named log4net logger, configured from the application's
 * XML configuration when an instance is built. Most overloads funnel into the level-and-format
 * method. It checks whether log4net has that level enabled, then prefixes the text with the
 * caller's type and method name. The message-data and transaction overloads build a format string
 * with arguments and pass it through that same path. The LogData and exception overloads call
 * log4net directly, so LogData text gets no method prefix.
 */
using System;
using System.Linq;
using PririRio.Logging.Interfaces;
using System.Reflection;
using log4net.Config;
using log4net;
using System.Transactions;

namespace PririRio.Logging.Log4Net
{
	public class Log4NetLogger : ILogger
	{
		private ILog Log4NetLog { set; get; }

		public Log4NetLogger()
		{
			// log4net configuration is reloaded from the application's configuration file each
			// time an instance is created.
			XmlConfigurator.Configure();
			// All output goes to this named logger, so its levels and appenders come from the
			// configuration entry for that name.
			Log4NetLog = LogManager.GetLogger("PririRioLogger");
		}

		public void Log(MethodBase currentMethod, MessageData messageData)
		{
			// Text is passed as a format argument, not as part of the format string, so braces
			// inside it are printed literally.
			Log(currentMethod, messageData.LogLevel, "{0} from {1}: Action: {2}; CorrelationId: {3}; {4}; {5}", 
                                                    messageData.MessageEvent, 
                                                    messageData.ReceiveAddress, 
                                                    messageData.Action,
                                                    messageData.CorrelationId,
                                                    messageData.Text,
                                                    messageData.DestinationAddress);
		}
		public void Log(MethodBase currentMethod, LogData logData)
		{
			// Debug and Verbose both map to log4net Debug; a level value not listed here matches
			// no case and nothing is logged.
			switch (logData.LogLevel)
			{
				case LogLevelEnum.Error:
					Log4NetLog.Error(logData.Text);
					break;
				case LogLevelEnum.Warning:
					Log4NetLog.Warn(logData.Text);
					break;
				case LogLevelEnum.Info:
					Log4NetLog.Info(logData.Text);
					break;
				case LogLevelEnum.Debug:
				case LogLevelEnum.Verbose:
					Log4NetLog.Debug(logData.Text);
					break;
			}
		}
		public void Log(MethodBase currentMethod, LogLevelEnum logLevel, string text, params object[] args)
		{
			switch (logLevel)
			{
				case LogLevelEnum.Error:
					if (Log4NetLog.IsErrorEnabled)
					{
                        // The prefix is built only once the level is known to be enabled; for
                        // method Send on class Client it gives "Client.Send: text".
                        text = FormatLogText(currentMethod, text);
                        // With null or empty args the plain call is used, so text containing
                        // braces is not parsed as a format string.
                        if (null != args && args.Length > 0)
						    Log4NetLog.ErrorFormat(text, args);
                        else
                            Log4NetLog.Error(text);
					}
					break;
				case LogLevelEnum.Warning:
					if (Log4NetLog.IsWarnEnabled)
					{
                        text = FormatLogText(currentMethod, text);
                        if (null != args && args.Length > 0)
                            Log4NetLog.WarnFormat(text, args);
                        else
                            Log4NetLog.Warn(text);
					}
					break;
				case LogLevelEnum.Info:
					if (Log4NetLog.IsInfoEnabled)
					{
                        text = FormatLogText(currentMethod, text);
                        if (null != args && args.Length > 0)
                            Log4NetLog.InfoFormat(text, args);
                        else
                            Log4NetLog.Info(text);
					}
					break;
				case LogLevelEnum.Debug:
				// Verbose shares log4net's Debug level, so both switch on and off together.
				case LogLevelEnum.Verbose:
					if (Log4NetLog.IsDebugEnabled)
					{
                        text = FormatLogText(currentMethod, text);
                        if (null != args && args.Length > 0)
                            Log4NetLog.DebugFormat(text, args);
                        else
                            Log4NetLog.Debug(text);
					}
					break;
			}
		}
        public void Log(MethodBase currentMethod, Exception exc)
        {
            // The exception goes in as log4net's exception argument so its details are rendered,
            // always at Error level, after a "Type.Method: Exception: " message.
            Log4NetLog.Error(string.Format("{0}.{1}: Exception: ", currentMethod.DeclaringType.Name, currentMethod.Name), exc);
        }

        /// <summary>
        /// The five level-named methods only fix the level and delegate to the general overload.
        /// </summary>
        public void LogError(MethodBase currentMethod, string text, params object[] args)
		{
			Log(currentMethod, LogLevelEnum.Error, text, args);
		}
		public void LogWarning(MethodBase currentMethod, string text, params object[] args)
		{
			Log(currentMethod, LogLevelEnum.Warning, text, args);
		}
		public void LogInfo(MethodBase currentMethod, string text, params object[] args)
		{
			Log(currentMethod, LogLevelEnum.Info, text, args);
		}
		public void LogDebug(MethodBase currentMethod, string text, params object[] args)
		{
			Log(currentMethod, LogLevelEnum.Debug, text, args);
		}
		public void LogVerbose(MethodBase currentMethod, string text, params object[] args)
		{
			Log(currentMethod, LogLevelEnum.Verbose, text, args);
		}

		public void Log(MethodBase currentMethod, LogLevelEnum logLevel, Transaction transaction)
		{
			// A null transaction is logged as a fixed line instead of reading its information.
			if (null == transaction)
			{
				Log(currentMethod, logLevel, "Transaction: None");
				return;
			}

			Log(currentMethod, logLevel, "{0}, {1}, {2}, {3}",
				transaction.TransactionInformation.CreationTime,
				transaction.TransactionInformation.LocalIdentifier,
				transaction.TransactionInformation.DistributedIdentifier,
				transaction.TransactionInformation.Status
				);
		}

        private string FormatLogText(MethodBase currentMethod, string text)
        {
            return string.Format("{0}.{1}: {2}", currentMethod.DeclaringType.Name, currentMethod.Name, text);
        }
	}
}
