namespace PririRio.Exceptions
{
    /// <summary>
    /// Thrown when a message fails validation.
    /// </summary>
    [System.Serializable]
    public class InvalidMessageException : System.Exception
    {
        public InvalidMessageException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
