// Stand-in for the maker's framework (Enterprise.Common.Localizing): enum values shown as strings of the string table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Enterprise.Common.Localizing
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizedResourceAttribute : Attribute
    {
        public LocalizedResourceAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; private set; }
    }

    public interface ITwoWayEnumValueLocalizer<T>
    {
        string GetLocalizedString(T value);
    }

    public sealed class AttributeBasedEnumValueLocalizer<T> : ITwoWayEnumValueLocalizer<T>
    {
        private readonly IResourceProvider _resourceProvider;

        public AttributeBasedEnumValueLocalizer(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public string GetLocalizedString(T value)
        {
            return GetLocalizedValue(value, _resourceProvider);
        }

        public static string GetLocalizedValue(T value, IResourceProvider resourceProvider)
        {
            var attribute = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => Equals(field.GetValue(null), value))
                .SelectMany(field => field.GetCustomAttributes(typeof(LocalizedResourceAttribute), false).Cast<LocalizedResourceAttribute>())
                .FirstOrDefault();
            if (attribute == null)
            {
                throw new InvalidEnumValueException(value);
            }
            return (string)resourceProvider.GetResource(attribute.ResourceName);
        }
    }

    public interface IEnumLocalizer<T>
    {
        IDictionary<T, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider);
    }

    public sealed class DictionaryBasedEnumValueLocalizer<T> : ITwoWayEnumValueLocalizer<T>
    {
        private readonly IDictionary<T, string> _values;

        public DictionaryBasedEnumValueLocalizer(IDictionary<T, string> values)
        {
            _values = values;
        }

        public string GetLocalizedString(T value)
        {
            string text;
            if (!_values.TryGetValue(value, out text))
            {
                throw new InvalidEnumValueException(value);
            }
            return text;
        }
    }

    public sealed class ResourceProviderLoopback : IResourceProvider
    {
        public object GetResource(string resourceName)
        {
            return resourceName;
        }

        public bool HasResource(string resourceName)
        {
            return true;
        }
    }
}
