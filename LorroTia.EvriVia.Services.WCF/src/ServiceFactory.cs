using System;
using System.Collections.Generic;
using System.ServiceModel;
using LorroTia.EvriVia.Services.WCF.Params;

namespace LorroTia.EvriVia.Services.WCF
{
    /// <summary>
    /// Knows, per service contract, the endpoint and credentials to use and creates channels for it.
    /// </summary>
    public sealed class ServiceFactory
    {
        private static readonly Lazy<ServiceFactory> LazyInstance = new Lazy<ServiceFactory>(() => new ServiceFactory());

        private readonly Dictionary<Type, ChannelFactory> factories = new Dictionary<Type, ChannelFactory>();

        public static ServiceFactory Instance => LazyInstance.Value;

        /// <summary>
        /// Registers (or replaces) the endpoint of contract T.
        /// </summary>
        public void RegisterService<T>(EndpointAndAuthConnectionParam connectionParam)
        {
            if (connectionParam == null) throw new ArgumentNullException(nameof(connectionParam));

            var factory = new ChannelFactory<T>(connectionParam.EndpointConfiguration);
            if (connectionParam.UserName != null)
            {
                factory.Credentials.UserName.UserName = connectionParam.UserName;
                factory.Credentials.UserName.Password = connectionParam.Password;
            }

            lock (factories)
            {
                factories[typeof(T)] = factory;
            }
        }

        /// <summary>
        /// A new channel to the registered endpoint of contract T; the caller closes it.
        /// </summary>
        public T CreateChannel<T>()
        {
            ChannelFactory factory;
            lock (factories)
            {
                if (!factories.TryGetValue(typeof(T), out factory))
                    throw new InvalidOperationException($"No endpoint is registered for the service contract '{typeof(T).FullName}'.");
            }

            return ((ChannelFactory<T>)factory).CreateChannel();
        }
    }
}
