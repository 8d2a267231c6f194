// Stand-in for the maker's framework (Enterprise.Configuration): configuration managers and subset objects built at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;

namespace Enterprise.Configuration
{
    public interface IConfigurationLoader
    {
        object Load(Type subsetInterface);
    }

    public interface IConfigurationManager : IConfigurationLoader
    {
        void Save(object subset);
    }

    public static class ConfigurationManagerExtensions
    {
        public static T Load<T>(this IConfigurationLoader configurationManager)
        {
            return (T)configurationManager.Load(typeof(T));
        }

        public static void Modify<T>(this IConfigurationManager configurationManager, Action<T> modify)
        {
            var subset = configurationManager.Load<T>();
            modify(subset);
            configurationManager.Save(subset);
        }
    }

    public interface IObjectCreator
    {
        T CreateObject<T>();

        T CloneObject<T>(T value);
    }

    public static class ObjectCreatorExtensions
    {
        public static T CreateObjectWithDefaultValues<T>(this IObjectCreator objectCreator)
        {
            return objectCreator.CreateObject<T>();
        }
    }

    public interface ISubsetObject
    {
        Type SubsetType { get; }

        IDictionary<string, object> SubsetValues { get; }
    }

    public static class SubsetTypes
    {
        public static IEnumerable<PropertyInfo> GetSubsetProperties(Type subsetType)
        {
            return new[] { subsetType }.Concat(subsetType.GetInterfaces()).SelectMany(type => type.GetProperties()).GroupBy(property => property.Name).Select(group => group.First());
        }

        public static Type GetItemType(Type type)
        {
            if (type == typeof(string))
            {
                return null;
            }
            var enumerable = new[] { type }.Concat(type.GetInterfaces()).FirstOrDefault(item => item.IsGenericType && item.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }
    }
}

namespace Enterprise.Configuration.Persistence
{
    public interface ISubsetTypeManager
    {
        T CreateObject<T>();

        Type GetImplementationType(Type subsetType);
    }

    public interface IDefaultSubsetProvider
    {
        object GetDefaultSubset(Type subsetType);
    }

    public sealed class SubsetObjectCreator : IObjectCreator, ISubsetTypeManager
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public T CreateObject<T>()
        {
            return (T)CreateObject(typeof(T));
        }

        public object CreateObject(Type subsetType)
        {
            if (!subsetType.IsInterface)
            {
                return Activator.CreateInstance(subsetType);
            }
            var itemType = SubsetTypes.GetItemType(subsetType);
            if (itemType != null)
            {
                return Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            }
            return Generator.CreateInterfaceProxyWithoutTarget(subsetType, new[] { typeof(ISubsetObject) }, new SubsetInterceptor(this, subsetType));
        }

        public Type GetImplementationType(Type subsetType)
        {
            return CreateObject(subsetType).GetType();
        }

        public T CloneObject<T>(T value)
        {
            return (T)Clone(value);
        }

        private object Clone(object value)
        {
            var subset = value as ISubsetObject;
            if (subset != null)
            {
                var clone = (ISubsetObject)CreateObject(subset.SubsetType);
                foreach (var pair in subset.SubsetValues)
                {
                    clone.SubsetValues[pair.Key] = Clone(pair.Value);
                }
                return clone;
            }
            if (value is IList && !(value is Array) && value.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value)
                {
                    list.Add(Clone(item));
                }
                return list;
            }
            return value;
        }

        internal object CreateDefaultValue(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            return type.IsInterface ? CreateObject(type) : type == typeof(string) ? string.Empty : null;
        }

        private sealed class SubsetInterceptor : IInterceptor
        {
            private readonly SubsetObjectCreator _creator;
            private readonly Type _subsetType;
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public SubsetInterceptor(SubsetObjectCreator creator, Type subsetType)
            {
                _creator = creator;
                _subsetType = subsetType;
            }

            public void Intercept(IInvocation invocation)
            {
                var method = invocation.Method;
                if (method.DeclaringType == typeof(ISubsetObject))
                {
                    invocation.ReturnValue = method.Name == "get_SubsetType" ? (object)_subsetType : _values;
                }
                else if (method.Name.StartsWith("get_", StringComparison.Ordinal) && invocation.Arguments.Length == 0)
                {
                    var name = method.Name.Substring(4);
                    object value;
                    if (!_values.TryGetValue(name, out value))
                    {
                        value = _creator.CreateDefaultValue(method.ReturnType);
                        if (value != null && !method.ReturnType.IsValueType)
                        {
                            _values[name] = value;
                        }
                    }
                    invocation.ReturnValue = value;
                }
                else if (method.Name.StartsWith("set_", StringComparison.Ordinal) && invocation.Arguments.Length == 1)
                {
                    _values[method.Name.Substring(4)] = invocation.Arguments[0];
                }
                else if (method.Name == "ToString")
                {
                    invocation.ReturnValue = _subsetType.Name;
                }
                else if (method.Name == "GetHashCode")
                {
                    invocation.ReturnValue = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(invocation.Proxy);
                }
                else if (method.Name == "Equals")
                {
                    invocation.ReturnValue = ReferenceEquals(invocation.Proxy, invocation.Arguments[0]);
                }
                else
                {
                    throw new NotSupportedException(_subsetType.Name + "." + method.Name);
                }
            }
        }
    }

    public sealed class DefaultSubsetProvider : IDefaultSubsetProvider
    {
        private readonly SubsetObjectCreator _creator;
        private readonly Dictionary<Type, Action<object>> _initializers = new Dictionary<Type, Action<object>>();

        public DefaultSubsetProvider(SubsetObjectCreator creator)
        {
            _creator = creator;
        }

        public void Register<T>(Action<T> initialize)
        {
            _initializers[typeof(T)] = subset => initialize((T)subset);
        }

        public object GetDefaultSubset(Type subsetType)
        {
            var subset = _creator.CreateObject(subsetType);
            Action<object> initialize;
            if (_initializers.TryGetValue(subsetType, out initialize))
            {
                initialize(subset);
            }
            return subset;
        }
    }

    public sealed class FileConfigurationManager : IConfigurationManager
    {
        private readonly string _folder;
        private readonly Storage.IXmlSubsetSerializerProvider _serializer;
        private readonly IDefaultSubsetProvider _defaults;

        public FileConfigurationManager(string folder, Storage.IXmlSubsetSerializerProvider serializer, IDefaultSubsetProvider defaults)
        {
            _folder = folder;
            _serializer = serializer;
            _defaults = defaults;
        }

        private string GetPath(Type subsetType)
        {
            return System.IO.Path.Combine(_folder, subsetType.FullName + ".xml");
        }

        public object Load(Type subsetInterface)
        {
            lock (this)
            {
                var path = GetPath(subsetInterface);
                return System.IO.File.Exists(path) ? _serializer.DeserializeSubset(subsetInterface, System.IO.File.ReadAllText(path)) : _defaults.GetDefaultSubset(subsetInterface);
            }
        }

        public void Save(object subset)
        {
            lock (this)
            {
                System.IO.Directory.CreateDirectory(_folder);
                System.IO.File.WriteAllText(GetPath(((ISubsetObject)subset).SubsetType), _serializer.SerializeSubset(subset));
            }
        }
    }
}
