using PririRio.DataContracts;

using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Transactions;

namespace PririRio.Routing.Interfaces {
	public interface IReceivePort {
		/// <summary>
		/// The exchange type defaults to OneWay when not given.
		/// </summary>
		Task<Message> ProcessMessage(Message message, Transaction transaction, ExchangeTypeEnum exchangeType = ExchangeTypeEnum.OneWay);
	}
}
