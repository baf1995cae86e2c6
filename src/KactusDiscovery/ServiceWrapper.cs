namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/"));
            KnownTypesSerializerBehavior.Apply(factory.Endpoint);
            this.Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
