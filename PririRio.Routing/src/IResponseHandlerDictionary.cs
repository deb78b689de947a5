using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace PririRio.Routing.Interfaces
{
    /// <summary>
    /// Pending reply handlers as ResponseManager uses them.
    /// </summary>
    public interface IResponseHandlerDictionary
    {
        void CreateResponseHandler(CorrelationInfo correlationInfo, TaskCompletionSource<Message> tcs);
        void HandleResponse(RoutedMessage routedResponse);
    }
}
