#region Using Directives

using System.Transactions;


#endregion

namespace PririRio.Transport.Interfaces
{
    /// <summary>
    /// Contains the information needed to run part of a message in a transaction.
    /// </summary>
    public class TransactionInfo
    {
        /// <summary>
        /// Creates a new TransactionInfo with the given settings.
        /// </summary>
        /// <param name="option">TransactionScope option to use.</param>
        public TransactionInfo(TransactionScopeOption option)
        {
            // A null Transaction makes CreateTransactionScope fall back to a scope built from
            // Option alone, so this overload never pins a specific transaction.
            this.Transaction = null;
            this.Option = option;
        }

        /// <summary>
        /// Creates a new TransactionInfo with the given settings.
        /// </summary>
        /// <param name="transaction">Transaction to use, or null if starting one is needed.</param>
        /// <param name="option">TransactionScope option to use.</param>
        public TransactionInfo(
            System.Transactions.Transaction transaction,
            System.Transactions.TransactionScopeOption option)
        {
            // A non-null transaction is only joined when the option is Required; with RequiresNew
            // or Suppress it is kept but ignored by CreateTransactionScope.
            this.Transaction = transaction;
            // Option still decides the scope when transaction is null, so passing null with
            // Required joins any ambient transaction or starts a new one.
            this.Option = option;
        }

        /// <summary>
        /// Gets the Transaction that should be used, or null if the outer one is desired.
        /// </summary>
        public Transaction Transaction { get; private set; }

        /// <summary>
        /// Gets the TransactionScope Option.
        /// </summary>
        public TransactionScopeOption Option { get; private set; }

        /// <summary>
        /// Creates a TransactionScope meeting the settings stored in this object.
        /// </summary>
        /// <returns>Desired TransactionScope.</returns>
        public TransactionScope CreateTransactionScope()
        {
            // Check for null in Transaction so that non-transacted calls
            // don't blow up
            if (null != this.Transaction &&
                TransactionScopeOption.Required == this.Option)
            {
                // Only use the given Transaction if required
                return new TransactionScope(
                    this.Transaction);
            }
            else
            {
                // Otherwise use the given Option
                return new TransactionScope(
                    this.Option);
            }
        }
    }
}
