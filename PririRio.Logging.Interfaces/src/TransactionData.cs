namespace PririRio.Logging.Interfaces
{
	/// <summary>
	/// Contains info about a transaction related event
	/// </summary>
	class TransactionData
	{
		/// <summary>
		/// The class is internal and holds no state.
		/// </summary>
		public TransactionData()	{	}
	}
}
