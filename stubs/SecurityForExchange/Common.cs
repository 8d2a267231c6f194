// Stand-in for the product's shared libraries (Common.Services, Common.Configuration, Common.Logging): providers of remote services and configuration over them.
using System;
using System.ServiceModel;
using Castle.DynamicProxy;
using Enterprise.Common.Services;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Transport;
using Enterprise.Configuration.UpdateNotifications;

namespace Common.Services
{
    public interface IProviderFactory
    {
        IProvider GetProvider(string serverName);
    }

    public sealed class RemoteProviderFactory : IProviderFactory
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public IProvider GetProvider(string serverName)
        {
            return new RemoteProvider(serverName);
        }

        private sealed class RemoteProvider : IProvider
        {
            private readonly string _serverName;

            public RemoteProvider(string serverName)
            {
                _serverName = serverName;
            }

            public T GetService<T>()
            {
                return (T)Generator.CreateInterfaceProxyWithoutTarget(typeof(T), new RemoteCall<T>(_serverName));
            }
        }

        private sealed class RemoteCall<T> : IInterceptor
        {
            private readonly string _serverName;

            public RemoteCall(string serverName)
            {
                _serverName = serverName;
            }

            public void Intercept(IInvocation invocation)
            {
                var server = SecurityForExchange.Servers.Network.Find(_serverName);
                if (server == null)
                {
                    throw new EndpointNotFoundException(string.Format("There was no endpoint listening at net.tcp://{0}/.", _serverName));
                }
                try
                {
                    invocation.ReturnValue = invocation.Method.Invoke(server.GetService<T>(), invocation.Arguments);
                }
                catch (System.Reflection.TargetInvocationException exception)
                {
                    throw new FaultException(exception.InnerException.Message);
                }
            }
        }
    }
}

namespace Common.Configuration
{
    public class RemoteConfigurationManagerFactory : IRemoteConfigurationManagerFactory
    {
        private readonly Services.IProviderFactory _providerFactory;
        private readonly IXmlSubsetSerializerProvider _serializerProvider;

        public RemoteConfigurationManagerFactory(Services.IProviderFactory providerFactory, IXmlSubsetSerializerProvider serializerProvider, ISubsetTypeManager subsetTypeManager)
        {
            _providerFactory = providerFactory;
            _serializerProvider = serializerProvider;
        }

        public IConfigurationManager GetConfigurationManager(string serverIdentity)
        {
            return GetConfigurationManager(_providerFactory.GetProvider(serverIdentity).GetService<ISettingsService>(), new SubsetUpdateNotifier());
        }

        public virtual IConfigurationManager GetConfigurationManager(ISettingsService transport, ISubsetUpdatedEventRaiser subsetUpdatedEventRaiser)
        {
            return new RemoteConfigurationManager(transport, _serializerProvider, subsetUpdatedEventRaiser);
        }

        private sealed class RemoteConfigurationManager : IConfigurationManager
        {
            private readonly ISettingsService _transport;
            private readonly IXmlSubsetSerializerProvider _serializerProvider;
            private readonly ISubsetUpdatedEventRaiser _subsetUpdatedEventRaiser;

            public RemoteConfigurationManager(ISettingsService transport, IXmlSubsetSerializerProvider serializerProvider, ISubsetUpdatedEventRaiser subsetUpdatedEventRaiser)
            {
                _transport = transport;
                _serializerProvider = serializerProvider;
                _subsetUpdatedEventRaiser = subsetUpdatedEventRaiser;
            }

            public object Load(Type subsetInterface)
            {
                var serializedSubset = _transport.GetSerializedSettings(subsetInterface.AssemblyQualifiedName);
                return serializedSubset == null ? null : _serializerProvider.DeserializeSubset(subsetInterface, serializedSubset);
            }

            public void Save(object subset)
            {
                var subsetType = ((ISubsetObject)subset).SubsetType;
                _transport.SetSerializedSettings(subsetType.AssemblyQualifiedName, _serializerProvider.SerializeSubset(subset));
                _subsetUpdatedEventRaiser.RaiseSubsetUpdated(subsetType);
            }
        }
    }
}

namespace Common.Logging
{
    public enum ConsoleLogEvents
    {
        ConsoleError
    }
}
