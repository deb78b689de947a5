/*
 * Writes log entries through one shared TraceSource, so output goes to whatever listeners and
 * switches the configuration attaches to the source name "PririRio". Every public overload ends in
 * Log(method, level, text, args), which prefixes the calling type and method name and maps the
 * level to a TraceEventType. The MessageData, LogData, Exception and Transaction overloads only
 * turn their input into text and a level before that call. TraceSource.TraceEvent is conditional
 * on the TRACE symbol, and the define keeps those calls compiled into this file.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.Reflection;
using System.Transactions;
using PririRio.Logging.Interfaces;
using Essential.Diagnostics;

namespace PririRio.Logging.Trace
{
    public class TraceLogger : ILogger
    {
        #region Private variable decalrations
        
        /// <summary>
        /// Static, so every TraceLogger writes through the same source; configured listeners and
        /// switches must use the source name "PririRio".
        /// </summary>
        private static readonly TraceSource _trace = new TraceSource("PririRio");

        #endregion

        #region Public interface

        public void Log(MethodBase currentMethod, MessageData messageData)
        {
            // Message data is always logged at Debug, which is written as Verbose. The six fields
            // fill the placeholders in order, so the destination address comes last, after the
            // text.
            Log(currentMethod, LogLevelEnum.Debug, "{0} from {1}: Action: {2}; CorrelationId: {3}; {4}; {5}", messageData.MessageEvent, messageData.ReceiveAddress, messageData.Action, messageData.CorrelationId, messageData.Text, messageData.DestinationAddress);
        }

        /// <summary>
        /// Create a log entry with the level given in the log data
        /// </summary>
        /// <param name="logData"></param>
        public void Log(MethodBase currentMethod, LogData logData)
        {
            // Only these five levels write anything; any other LogLevelEnum value passes through
            // the switch and nothing is logged.
            switch (logData.LogLevel)
            {
                case LogLevelEnum.Error:
                    LogError(currentMethod, logData.Text);
                    break;
                case LogLevelEnum.Warning:
                    LogWarning(currentMethod, logData.Text);
                    break;
                case LogLevelEnum.Info:
                    LogInfo(currentMethod, logData.Text);
                    break;
                case LogLevelEnum.Debug:
                    LogDebug(currentMethod, logData.Text);
                    break;
                case LogLevelEnum.Verbose:
                    LogVerbose(currentMethod, logData.Text);
                    break;
            }
        }

        public void Log(MethodBase currentMethod, LogLevelEnum logLevel, string text, params object[] args)
        {
            // The prefix is added first, so a call from method Save on class OrderRepository with
            // text "done" becomes "OrderRepository.Save: done". currentMethod must not be null,
            // since FormatLogText reads its DeclaringType and Name.
            text = FormatLogText(currentMethod, text);
            // Without args the listeners write the text as is (a framework listener formats any
            // args array, and plain text with braces, such as a route template, would throw).
            args = args != null && args.Length == 0 ? null : args;
            // Debug and Verbose both become TraceEventType.Verbose, so a switch must let Verbose
            // through for either to appear, and listeners cannot tell the two apart.
            switch (logLevel)
            {
                case LogLevelEnum.Error:
                    _trace.TraceEvent(TraceEventType.Error, 0, text, args);
                    break;

                case LogLevelEnum.Warning:
                    _trace.TraceEvent(TraceEventType.Warning, 0, text, args);
                    break;

                case LogLevelEnum.Info:
                    _trace.TraceEvent(TraceEventType.Information, 0, text, args);
                    break;

                case LogLevelEnum.Debug:
                case LogLevelEnum.Verbose:
                    _trace.TraceEvent(TraceEventType.Verbose, 0, text, args);
                    break;
            }
        }

        /// <summary>
        /// Create an "Exception" log entry
        /// </summary>
        /// <param name="exc"></param>
        public void Log(MethodBase currentMethod, Exception exc)
        {
            // The exception's ToString text, with its type, message and stack trace, is logged as
            // an Error entry with no format args.
            LogError(currentMethod, exc.ToString());
        }

        /// <summary>
        /// This and the next four wrappers only fix the level and pass the text and args through
        /// unchanged.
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
            // A null transaction gives a fixed line instead of a NullReferenceException from
            // reading TransactionInformation.
            if (null == transaction)
            {
                Log(currentMethod, logLevel, "Transaction: None");
            }
            else
            {
                // The four values are creation time, local identifier, distributed identifier and
                // status, in that order.
                Log(currentMethod, logLevel, "{0}, {1}, {2}, {3}", transaction.TransactionInformation.CreationTime, transaction.TransactionInformation.LocalIdentifier, transaction.TransactionInformation.DistributedIdentifier, transaction.TransactionInformation.Status);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Augment the incoming text with a method name
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string FormatLogText(MethodBase currentMethod, string text)
        {
            return string.Format("{0}.{1}: {2}", currentMethod.DeclaringType.Name, currentMethod.Name, text);
        }

        private Type _unusedType = typeof(ColoredConsoleTraceListener);

        #endregion
    }
}
