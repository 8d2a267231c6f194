// Stand-in for the maker's framework (Enterprise.Configuration): the subset properties an object persists (the batch loader fills them), and what runs once they have been loaded.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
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

    public sealed class PersistenceManagerConfigurator : IPersistenceManagerConfigurator, IPersistedPropertiesConfiguration
    {
        private readonly ISynchronizationContext _uiContext;
        private readonly List<Action> _onLoaded = new List<Action>();

        public PersistenceManagerConfigurator(ISynchronizationContext uiContext)
        {
            _uiContext = uiContext;
        }

        public IPersistedPropertiesConfiguration Initialize(object owner)
        {
            return this;
        }

        public IPersistedPropertiesConfiguration AddPersistedProperty<T>(Expression<Func<T>> property)
        {
            return this;
        }

        public IPersistedPropertiesConfiguration AddPersistedProperty<T>(Expression<Func<T>> property, Action onLoaded)
        {
            _onLoaded.Add(onLoaded);
            return this;
        }

        public void NotifyLoaded()
        {
            _uiContext.Send(() => _onLoaded.ForEach(onLoaded => onLoaded()));
        }
    }
}
