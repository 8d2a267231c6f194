// Stand-in for the product's service on one mail server: keeps the server's subsets in memory and answers the console's services.
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Transport;

namespace SecurityForExchange.Servers
{
    public class SecurityServer : ISettingsService
    {
        public static readonly string[] AllComponents = { "Antispam", "Antivirus", "AntivirusEws", "AntivirusTransport" };

        private readonly Dictionary<Type, object> _subsets = new Dictionary<Type, object>();
        private readonly SubsetObjectCreator _creator = new SubsetObjectCreator();
        private readonly XmlSubsetSerializerProvider _serializer;
        private readonly IDefaultSubsetProvider _defaults;

        public SecurityServer(string name, IDefaultSubsetProvider defaults, params string[] components)
        {
            Name = name;
            _defaults = defaults;
            _serializer = new XmlSubsetSerializerProvider(_creator);
            var deployment = _creator.CreateObject<IRenviliaDeploymentInformation>();
            foreach (var componentId in components)
            {
                var component = _creator.CreateObject<IComponentInformation>();
                component.ComponentId = componentId;
                deployment.Components.Add(component);
            }
            deployment.IsHub = components.Any(component => component == "AntivirusTransport" || component == "Antispam");
            deployment.IsMailbox = components.Contains("AntivirusEws");
            _subsets[typeof(IRenviliaDeploymentInformation)] = deployment;
        }

        public string Name { get; private set; }

        public virtual T GetService<T>()
        {
            if (typeof(T) == typeof(ISettingsService))
            {
                return (T)(object)this;
            }
            throw new NotSupportedException(typeof(T).Name);
        }

        public T GetSubset<T>()
        {
            return (T)GetSubset(typeof(T));
        }

        public void SetSubset<T>(T subset)
        {
            lock (_subsets)
            {
                _subsets[typeof(T)] = _creator.CloneObject(subset);
            }
        }

        private object GetSubset(Type subsetType)
        {
            lock (_subsets)
            {
                object subset;
                if (!_subsets.TryGetValue(subsetType, out subset))
                {
                    subset = _defaults.GetDefaultSubset(subsetType);
                    _subsets[subsetType] = subset;
                }
                return _creator.CloneObject(subset);
            }
        }

        public string GetSerializedSettings(string subsetTypeName)
        {
            return _serializer.SerializeSubset(GetSubset(Type.GetType(subsetTypeName, true)));
        }

        public void SetSerializedSettings(string subsetTypeName, string serializedSettings)
        {
            var subsetType = Type.GetType(subsetTypeName, true);
            var subset = _serializer.DeserializeSubset(subsetType, serializedSettings);
            lock (_subsets)
            {
                _subsets[subsetType] = subset;
            }
        }
    }
}
