// Stand-in for the maker's framework (Enterprise.Configuration): the subset properties an object persists, loaded from and saved to a configuration manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Enterprise.Common.Threading;

namespace Enterprise.Configuration
{
    public interface IPersistenceManagerConfigurator
    {
        IPersistedPropertiesConfiguration Initialize(object owner);
    }

    public interface IPersistedPropertiesConfiguration
    {
        IPersistedPropertiesConfiguration AddPersistedProperty<T>(Expression<Func<T>> property);

        IPersistedPropertiesConfiguration AddPersistedProperty<T>(Expression<Func<T>> property, Action onLoaded);
    }

    public sealed class PersistenceManagerConfigurator : IPersistenceManagerConfigurator
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly ISynchronizationContext _uiContext;
        private readonly List<PersistedProperty> _properties = new List<PersistedProperty>();

        public PersistenceManagerConfigurator(IConfigurationManager configurationManager, ISynchronizationContext uiContext)
        {
            _configurationManager = configurationManager;
            _uiContext = uiContext;
        }

        public IPersistedPropertiesConfiguration Initialize(object owner)
        {
            return new PropertiesConfiguration(this, owner);
        }

        public void Load()
        {
            var loaded = _properties.Select(property => _configurationManager.Load(property.Property.PropertyType)).ToList();
            _uiContext.Send(() =>
            {
                for (var index = 0; index < _properties.Count; index++)
                {
                    _properties[index].Property.SetValue(_properties[index].Owner, loaded[index], null);
                }
                _properties.ForEach(property => property.OnLoaded());
            });
        }

        public void Save()
        {
            var subsets = _properties.Select(property => property.Property.GetValue(property.Owner, null)).Where(subset => subset != null).ToList();
            subsets.ForEach(_configurationManager.Save);
        }

        private sealed class PersistedProperty
        {
            public object Owner;
            public PropertyInfo Property;
            public Action OnLoaded;
        }

        private sealed class PropertiesConfiguration : IPersistedPropertiesConfiguration
        {
            private readonly PersistenceManagerConfigurator _manager;
            private readonly object _owner;

            public PropertiesConfiguration(PersistenceManagerConfigurator manager, object owner)
            {
                _manager = manager;
                _owner = owner;
            }

            public IPersistedPropertiesConfiguration AddPersistedProperty<T>(Expression<Func<T>> property)
            {
                return AddPersistedProperty(property, Common.Actions.DoNothing);
            }

            public IPersistedPropertiesConfiguration AddPersistedProperty<T>(Expression<Func<T>> property, Action onLoaded)
            {
                _manager._properties.Add(new PersistedProperty { Owner = _owner, Property = (PropertyInfo)((MemberExpression)property.Body).Member, OnLoaded = onLoaded });
                return this;
            }
        }
    }
}
