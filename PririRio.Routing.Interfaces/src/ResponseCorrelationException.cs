/*
 * Exception type for errors while correlating a response to its message, with the usual
 * constructors plus one that builds its message text from a correlation Guid.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PririRio.Routing.Interfaces
{
    public class ResponseCorrelationException : Exception
    {
        public ResponseCorrelationException()
        {
        }

        public ResponseCorrelationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data by handing both arguments to the base
        /// Exception.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        protected ResponseCorrelationException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }

        public ResponseCorrelationException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The Guid is written in its default hyphenated form, and no inner exception is kept.
        /// </summary>
        public ResponseCorrelationException(Guid correlationId)
            : base(string.Format("An error occurred during response correlation for a message with correlationId {0}", correlationId.ToString()))
        {
        }
    }
}
