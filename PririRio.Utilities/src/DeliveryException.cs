namespace PririRio.Exceptions
{
    /// <summary>
    /// Thrown when a message cannot be delivered to its endpoint.
    /// </summary>
    [System.Serializable]
    public class DeliveryException : System.Exception
    {
        public DeliveryException(string message) : base(message) { }
    }
}
