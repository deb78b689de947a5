namespace PririRio.Transport.Db
{
    /// <summary>
    /// The message data.
    /// </summary>
    public struct MessageData
    {
        /// <summary>
        /// The message Id.
        /// </summary>
        public long messageId;

        /// <summary>
        /// The fragment count.
        /// </summary>
        public int fragmentCount;

        /// <summary>
        /// The size of the message.
        /// </summary>
        public int size;
    }
}
