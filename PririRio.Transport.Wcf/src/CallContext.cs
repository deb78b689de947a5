/*
 * Holds the client that started an async call so the completion callback can reach it.
 */
namespace PririRio.Transport.Wcf
{
  public class CallContext<TClient>
  {
    public TClient Client { get; set; }
  }
}
