/*
 * An exception that carries a validation message, optionally wrapping the exception that caused
 * it.
 */
namespace PririRio.ConfigurationService.Interfaces
{
    using System;

    public class ValidationException : Exception
    {
        /// <summary>
        /// Being private, this stops outside code from raising the exception without a message.
        /// </summary>
        private ValidationException()
        {
        }

        public ValidationException(string message): base(message)
        {
        }

        /// <summary>
        /// Passes serialized state to the base Exception to rebuild it.
        /// </summary>
        protected ValidationException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public ValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
