// Stand-in for the Hessian client library (namespace hessiancsharp.client), which can't be had
// here. Instead of a proxy that calls the service over the network, it hands back the in-process
// stand-in of the PHIN VADS vocabulary service, so no run opens a connection to the address given.
namespace hessiancsharp.client
{
    using System;

    public class CHessianProxyFactory
    {
        public object Create(Type type, string url)
        {
            return new VadsClient.Vocabulary();
        }
    }
}
