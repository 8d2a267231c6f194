// Stand-in for the maker's framework (Enterprise.Configuration): holders of subsets that the batch loader fills, and whether their subsets differ from the saved ones.
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Configuration.BatchLoading;

namespace Enterprise.Configuration
{
    public abstract class SettingsContainer : IBatchLoadable
    {
        public event Action SettingsUpdated = delegate { };

        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
            SettingsUpdated();
        }
    }

    public interface IPersistenceManager
    {
        bool IsModified { get; }
    }

    public sealed class SubsetsPersistenceManager : IPersistenceManager
    {
        private readonly Func<IEnumerable<object>> _getSubsets;
        private string _saved;

        public SubsetsPersistenceManager(Func<IEnumerable<object>> getSubsets)
        {
            _getSubsets = getSubsets;
        }

        public bool IsModified
        {
            get { return _saved != Describe(_getSubsets()); }
        }

        public void AcceptChanges()
        {
            _saved = Describe(_getSubsets());
        }

        private static string Describe(object value)
        {
            var subset = value as ISubsetObject;
            if (subset != null)
            {
                return "{" + string.Join(";", SubsetTypes.GetSubsetProperties(subset.SubsetType).Select(property => property.Name + "=" + Describe(property.GetValue(subset, null)))) + "}";
            }
            var items = value as System.Collections.IEnumerable;
            if (items != null && !(value is string))
            {
                return "[" + string.Join(",", items.Cast<object>().Select(Describe)) + "]";
            }
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
