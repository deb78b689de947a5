namespace PririRio.Exceptions
{
    /// <summary>
    /// Thrown when a message cannot be routed.
    /// </summary>
    [System.Serializable]
    public class RoutingException : System.Exception
    {
        public RoutingException(string message) : base(message) { }
    }
}
