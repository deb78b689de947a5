/*
 * Checks the transports on their own, without the routing composition. The WCF test hosts an
 * EchoService on a one-way and a two-way net.tcp endpoint and sends through transports made by
 * TransportFactory. The file tests write messages into a temporary folder, and the last test
 * checks how an MSMQ address becomes a URI.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Transport.File;
using PririRio.Transport.Interfaces;
using PririRio.Transport.Wcf;
using Xunit;

namespace PririRio.Tests
{
    public class TransportTests
    {
        /// <summary>
        /// A WCF host given an existing instance needs InstanceContextMode.Single;
        /// ConcurrencyMode.Multiple lets calls run concurrently.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        public class EchoService : IOneWay, ITwoWay
        {
            public readonly TaskCompletionSource<string> Received = new TaskCompletionSource<string>();

            public IAsyncResult BeginProcessMessage(Message message, AsyncCallback callback, object state)
            {
                // TrySetResult keeps only the first one-way body; later ones are ignored rather
                // than throwing.
                Received.TrySetResult(message.GetBody<string>());
                return Task.FromResult(0).ToAsync(callback, state);
            }

            public void EndProcessMessage(IAsyncResult asyncResult) { }

            public IAsyncResult BeginProcessRequest(Message message, AsyncCallback callback, object state)
            {
                // The reply keeps the request's message version, and its body is the request body
                // after "echo ", so "ping" comes back as "echo ping".
                var reply = Message.CreateMessage(message.Version, "urn:reply", "echo " + message.GetBody<string>());
                return Task.FromResult(reply).ToAsync(callback, state);
            }

            public Message EndProcessRequest(IAsyncResult asyncResult)
            {
                // The cast needs the IAsyncResult returned by BeginProcessRequest to be the
                // Task<Message> itself.
                return ((Task<Message>)asyncResult).Result;
            }
        }

        static EndpointInfo Endpoint(string address, ExchangeTypeEnum exchangeType, EndpointNameEnum endpointName = EndpointNameEnum.NetTcpEndpoint)
        {
            return new EndpointInfo { Address = address, EndpointName = endpointName, ExchangeType = exchangeType};
        }

        [Fact]
        public void WcfTransportSendsOneWayAndGetsTheReplyOfATwoWayRequest()
        {
            var oneWay = Endpoint("net.tcp://127.0.0.1:" + HostTests.FreePort() + "/oneway", ExchangeTypeEnum.OneWay);
            var twoWay = Endpoint("net.tcp://127.0.0.1:" + HostTests.FreePort() + "/twoway", ExchangeTypeEnum.TwoWayRequestResponse);
            var service = new EchoService();
            var host = new ServiceHostFactory().CreateServiceHost(service, oneWay, twoWay);
            host.Open();
            try
            {
                var factory = new TransportFactory(new NullLogger());
                var oneWayTransport = factory.CreateTransport(oneWay);
                // The send is waited on for up to 10 s, then the service's completion source for
                // another 10 s, so the body is checked only after it has arrived.
                oneWayTransport.StartTransportMessage(Message.CreateMessage(oneWayTransport.MessageVersion, "urn:note", "hello")).Wait(10000);
                Assert.True(service.Received.Task.Wait(10000));
                Assert.Equal("hello", service.Received.Task.Result);

                var twoWayTransport = factory.CreateTransport(twoWay);
                // For a two-way endpoint the transport's task yields the service's reply message.
                var reply = twoWayTransport.StartTransportMessage(Message.CreateMessage(twoWayTransport.MessageVersion, "urn:ask", "ping")).Result;
                Assert.Equal("echo ping", reply.GetBody<string>());
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void FileTransportWritesOneFilePerMessage()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var transport = new FileTransportFactory().CreateTransport(Endpoint(folder, ExchangeTypeEnum.OneWay));
            for (var i = 0; i < 2; i++)
            {
                var message = Message.CreateMessage(transport.MessageVersion, "urn:file", "body" + i);
                message.Headers.To = new Uri("urn:target");
                // A one-way file transport completes with a null reply.
                Assert.Null(transport.StartTransportMessage(message).Result);
            }
            var files = Directory.GetFiles(folder, "*.xml");
            // Two sends with the same action must give two files, so the transport has to name
            // each file apart.
            Assert.Equal(2, files.Length);
            Assert.Contains("body", File.ReadAllText(files[0]));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FileTransportRefusesTwoWayEndpoints()
        {
            // Only one-way endpoints are accepted; a two-way one fails when the transport is
            // created, before any message is sent.
            Assert.Throws<NotImplementedException>(() => new FileTransportFactory().CreateTransport(Endpoint("x", ExchangeTypeEnum.TwoWayRequestResponse)));
        }

        [Fact]
        public void MsmqAddressesGetThePrivateQueuePath()
        {
            var uri = new ServiceEndpointFactory().GetAbsoluteUri(Endpoint("net.msmq://localhost/orders", ExchangeTypeEnum.OneWay, EndpointNameEnum.NetMsmqEndpoint), new Uri[0]);
            Assert.Equal("net.msmq://localhost/private/orders", uri.ToString());
        }
    }
}
