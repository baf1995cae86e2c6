/*
 * Builds a typed net.tcp channel with transport security to the server at the given host and port,
 * applying the known-types serializer behavior before the channel is created.
 */
namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string host, string port)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + host + ":" + port + "/"));
            KnownTypesSerializerBehavior.Apply(factory.Endpoint);
            this.Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
