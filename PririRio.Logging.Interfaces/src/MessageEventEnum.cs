namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// Defines an enum whether message is received or delivered
	/// </summary>
	public enum MessageEventEnum
	{
		/// <summary>
		/// Received is listed first and has the value zero.
		/// </summary>
		Received,
		DeliveryStarted,
		DeliveryCompleted
	}
}
