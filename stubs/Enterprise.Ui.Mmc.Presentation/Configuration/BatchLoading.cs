// Stand-in for the maker's framework (Enterprise.Configuration.BatchLoading, .UpdateNotifications, .Validation): loading a viewmodel's subsets and reloading them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Enterprise.Common.Threading;

namespace Enterprise.Configuration.BatchLoading
{
    public interface IBatchLoadable
    {
        void OnStartBatchLoading();

        void OnBatchLoaded();
    }

    public sealed class BatchLoader
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly ISynchronizationContext _uiContext;
        private readonly ConditionalWeakTable<object, Dictionary<object, string>> _loaded = new ConditionalWeakTable<object, Dictionary<object, string>>();
        private readonly Storage.XmlSubsetSerializerProvider _serializer = new Storage.XmlSubsetSerializerProvider(new Persistence.SubsetObjectCreator());

        public BatchLoader(IConfigurationManager configurationManager, ISynchronizationContext uiContext)
        {
            _configurationManager = configurationManager;
            _uiContext = uiContext;
        }

        private static bool IsSubsetType(Type type)
        {
            return type.IsInterface && type.Namespace != null &&
                (type.Namespace.StartsWith("Configuration.SecurityForExchange", StringComparison.Ordinal) || type.Namespace.StartsWith("Enterprise.Configuration.Subsets", StringComparison.Ordinal));
        }

        private static IEnumerable<PropertyInfo> GetSubsetProperties(object target)
        {
            return target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.GetSetMethod() != null && property.GetIndexParameters().Length == 0 && IsSubsetType(property.PropertyType));
        }

        public bool Loads(object target, Type subsetType)
        {
            return GetSubsetProperties(target).Any(property => property.PropertyType == subsetType);
        }

        public void Load(object target)
        {
            LoadBatch(new[] { target });
        }

        public void LoadBatch(IEnumerable<object> targets)
        {
            var loads = targets.Select(target => new { target, properties = GetSubsetProperties(target).ToList() }).ToList();
            var subsets = loads.SelectMany(load => load.properties).Select(property => property.PropertyType).Distinct().ToDictionary(type => type, type => _configurationManager.Load(type));
            _uiContext.Send(() =>
            {
                foreach (var load in loads)
                {
                    var loadable = load.target as IBatchLoadable;
                    if (loadable != null)
                    {
                        loadable.OnStartBatchLoading();
                    }
                    foreach (var property in load.properties)
                    {
                        property.SetValue(load.target, subsets[property.PropertyType], null);
                    }
                }
                foreach (var loadable in loads.Select(load => load.target).OfType<IBatchLoadable>())
                {
                    loadable.OnBatchLoaded();
                }
                var loaded = subsets.Values.ToDictionary(subset => subset, subset => _serializer.SerializeSubset(subset));
                foreach (var load in loads)
                {
                    _loaded.Remove(load.target);
                    _loaded.Add(load.target, loaded);
                }
            });
        }

        public void Save(params object[] targets)
        {
            var changed = new List<Tuple<Dictionary<object, string>, object, string>>();
            foreach (var target in targets)
            {
                Dictionary<object, string> loaded;
                if (_loaded.TryGetValue(target, out loaded))
                {
                    foreach (var subset in loaded.Keys.ToList())
                    {
                        var serialized = _serializer.SerializeSubset(subset);
                        if (serialized != loaded[subset])
                        {
                            changed.Add(Tuple.Create(loaded, subset, serialized));
                        }
                    }
                }
            }
            foreach (var item in changed)
            {
                _configurationManager.Save(item.Item2);
                item.Item1[item.Item2] = item.Item3;
            }
        }
    }
}

namespace Enterprise.Configuration.UpdateNotifications
{
    public interface ISubsetUpdatedEventRaiser
    {
        void RaiseSubsetUpdated(Type subsetType);
    }

    public sealed class SubsetUpdateNotifier : ISubsetUpdatedEventRaiser
    {
        public event Action<Type> SubsetUpdated = delegate { };

        public void RaiseSubsetUpdated(Type subsetType)
        {
            SubsetUpdated(subsetType);
        }
    }

    public abstract class SubsetsPeriodicReloader
    {
        private readonly ISubsetUpdatedEventRaiser _eventRaiser;
        private readonly IDelayedJobExecuter _delayedJobExecuter;

        protected SubsetsPeriodicReloader(ISubsetUpdatedEventRaiser eventRaiser, IDelayedJobExecuter delayedJobExecuter)
        {
            _eventRaiser = eventRaiser;
            _delayedJobExecuter = delayedJobExecuter;
        }

        protected void SetPeriodicSubsetReloading(Type subsetType, TimeSpan period)
        {
            _delayedJobExecuter.AddDelayedJob(period, () =>
            {
                _eventRaiser.RaiseSubsetUpdated(subsetType);
                SetPeriodicSubsetReloading(subsetType, period);
            });
        }
    }
}

namespace Enterprise.Configuration.Validation
{
    public class ValidationResult
    {
        public static readonly ValidationResult Valid = new ValidationResult(null);

        public ValidationResult()
            : this(null)
        {
        }

        public ValidationResult(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }

        public bool IsValid
        {
            get { return Message == null; }
        }

        public string ErrorText
        {
            get { return Message; }
        }

        public string FirstError
        {
            get { return Message ?? string.Empty; }
        }
    }

    public static class ValidationResultExtensions
    {
        public static ValidationResult Aggregate(this System.Collections.Generic.IEnumerable<ValidationResult> results)
        {
            return results.FirstOrDefault(result => !result.IsValid) ?? ValidationResult.Valid;
        }
    }
}
