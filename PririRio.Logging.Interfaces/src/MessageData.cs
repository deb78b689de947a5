using System;

namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// Holds contents of logging message data
	/// </summary>
	public class MessageData
	{
		/// <summary>
		/// Constructor to create message data
		/// </summary>
		/// <param name="correlationId">Correlation id</param>
		/// <param name="messageEvent">Whether message is received by the dispatcher or delivered by the dispatcher to handler</param>
		/// <param name="logLevel">The log level.</param>
		public MessageData(Guid correlationId, string action, string receiveAddress, string destinationAddress, string text, MessageEventEnum messageEvent, LogLevelEnum logLevel)
		{
			// Every argument is stored as given, with no validation, so any of the strings may be
			// null or empty.
			CorrelationId = correlationId;
			Action = action;
			ReceiveAddress = receiveAddress;
			DestinationAddress = destinationAddress;
			Text = text;
			MessageEvent = messageEvent;
			LogLevel = logLevel;
		}

		/// <summary>
		/// Correlation id
		/// </summary>
		public Guid CorrelationId { get; private set; }
		/// <summary>
		/// Message action name
		/// </summary>
		public string Action { get; private set; }
		/// <summary>
		/// Receive address
		/// </summary>
		public string ReceiveAddress { get; private set; }
		/// <summary>
		/// Destination address
		/// </summary>
		public string DestinationAddress { get; private set; }
		/// <summary>
		/// Text to log
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// The message event, whether received or delivered
		/// </summary>
		public MessageEventEnum MessageEvent { get; private set; }

		/// <summary>
		/// The log level
		/// </summary>
		public LogLevelEnum LogLevel { get; private set; }

		/// <summary>
		/// Composite format with six placeholders, {0} to {5}; any String.Format call that uses it
		/// must pass at least six arguments or it throws a FormatException.
		/// </summary>
		public const string Format = "{0} from {1}: Action: {2}; CorrelationId: {3}; {4}; {5}";
    }
}
