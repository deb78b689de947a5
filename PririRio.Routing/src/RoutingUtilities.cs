using System.Linq;
using System.ServiceModel.Channels;
using System.Transactions;

namespace PririRio.Routing
{
    public static class RoutingUtilities
    {
        /// <summary>
        /// The transaction that came in with the message (its TransactionMessageProperty), or null
        /// when the message carries none.
        /// </summary>
        public static Transaction TryGetTransaction(Message message)
        {
            var property = message == null ? null : message.Properties.Values.OfType<TransactionMessageProperty>().FirstOrDefault();
            return property == null ? null : property.Transaction;
        }
    }
}
