using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PririRio.ServiceModel
{
    /// <summary>
    /// Client built from <see cref="ClientBaseArgs"/>; every call goes through the one channel in
    /// Contract.
    /// </summary>
    public abstract class ClientBaseEx<T> where T : class
    {
        protected ClientBaseEx(ClientBaseArgs args)
        {
            var address = new EndpointAddress(args.RemoteAddress);
            ChannelFactory = args.Binding != null
                ? new ChannelFactory<T>(args.Binding, address)
                : new ChannelFactory<T>(args.EndpointConfigurationName, address);
            foreach (var behavior in args.EndpointBehaviors)
            {
                ChannelFactory.Endpoint.Behaviors.Add(behavior);
            }
            Contract = ChannelFactory.CreateChannel();
        }

        protected ChannelFactory<T> ChannelFactory { get; private set; }

        public T Contract { get; private set; }

        public MessageVersion MessageVersion
        {
            get { return ChannelFactory.Endpoint.Binding.MessageVersion; }
        }

        /// <summary>
        /// Closes the channel, which ends its session with the service, and its factory; a
        /// channel that cannot be closed (a faulted one) is aborted.
        /// </summary>
        public void Close()
        {
            var channel = (ICommunicationObject)Contract;
            try
            {
                channel.Close();
                ChannelFactory.Close();
            }
            catch (System.Exception)
            {
                channel.Abort();
                ChannelFactory.Abort();
            }
        }
    }
}
