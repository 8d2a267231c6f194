// Stand-in for the maker's framework (Enterprise.Configuration.Storage, .Transport): subsets as XML and the settings service that carries them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Enterprise.Common.XmlSerialization;
using Enterprise.Configuration.Persistence;

namespace Enterprise.Configuration.Storage
{
    public interface IXmlSubsetSerializerProvider
    {
        object DeserializeSubset(Type subsetType, string serializedSubset);

        string SerializeSubset(object subset);
    }

    public sealed class XmlSubsetSerializerProvider : IXmlSubsetSerializerProvider, Enterprise.Common.XmlSerialization.IXmlSerializerProvider
    {
        private readonly SubsetObjectCreator _creator;

        public XmlSubsetSerializerProvider(SubsetObjectCreator creator)
        {
            _creator = creator;
        }

        public string SerializeSubset(object subset)
        {
            var element = new XElement("Subset");
            Write(element, subset);
            return element.ToString(SaveOptions.DisableFormatting);
        }

        public string Serialize(object value)
        {
            return SerializeSubset(value);
        }

        public T Deserialize<T>(string serialized, Type implementationType)
        {
            var value = DeserializeSubset(typeof(T), serialized);
            if (!(value is T))
            {
                throw new InvalidOperationException(string.Format("The content is not a {0}", typeof(T).Name));
            }
            return (T)value;
        }

        public object DeserializeSubset(Type subsetType, string serializedSubset)
        {
            return Read(XElement.Parse(serializedSubset), subsetType);
        }

        private static void Write(XElement element, object value)
        {
            if (value == null)
            {
                element.SetAttributeValue("null", true);
                return;
            }
            var subset = value as ISubsetObject;
            if (subset != null)
            {
                element.SetAttributeValue("type", subset.SubsetType.AssemblyQualifiedName);
                foreach (var pair in subset.SubsetValues)
                {
                    var property = new XElement("Property", new XAttribute("name", pair.Key));
                    Write(property, pair.Value);
                    element.Add(property);
                }
                return;
            }
            if (value is DateTime)
            {
                element.Value = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
                return;
            }
            var converter = TypeDescriptor.GetConverter(value.GetType());
            if (value is string || converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)) && !(value is IEnumerable))
            {
                element.Value = converter.ConvertToInvariantString(value);
                return;
            }
            if (value is IEnumerable)
            {
                foreach (var item in (IEnumerable)value)
                {
                    var itemElement = new XElement("Item");
                    Write(itemElement, item);
                    element.Add(itemElement);
                }
                return;
            }
            element.SetAttributeValue("type", value.GetType().AssemblyQualifiedName);
            foreach (var property in value.GetType().GetProperties().Where(item => item.CanRead && item.CanWrite))
            {
                var propertyElement = new XElement("Property", new XAttribute("name", property.Name));
                Write(propertyElement, property.GetValue(value, null));
                element.Add(propertyElement);
            }
        }

        private object Read(XElement element, Type declaredType)
        {
            if ((bool?)element.Attribute("null") == true)
            {
                return null;
            }
            var typeName = (string)element.Attribute("type");
            var type = typeName == null ? declaredType : Type.GetType(typeName, true);
            if (typeName != null && type.IsInterface)
            {
                var subset = (ISubsetObject)_creator.CreateObject(type);
                foreach (var propertyElement in element.Elements("Property"))
                {
                    var name = (string)propertyElement.Attribute("name");
                    var property = SubsetTypes.GetSubsetProperties(type).First(item => item.Name == name);
                    subset.SubsetValues[name] = Read(propertyElement, property.PropertyType);
                }
                return subset;
            }
            if (typeName != null)
            {
                var instance = Activator.CreateInstance(type, true);
                foreach (var propertyElement in element.Elements("Property"))
                {
                    var property = type.GetProperty((string)propertyElement.Attribute("name"));
                    property.SetValue(instance, Read(propertyElement, property.PropertyType), null);
                }
                return instance;
            }
            var itemType = SubsetTypes.GetItemType(type);
            if (itemType != null)
            {
                var list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(itemType));
                foreach (var item in element.Elements("Item"))
                {
                    list.Add(Read(item, itemType));
                }
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(itemType, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(DateTime))
            {
                return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return TypeDescriptor.GetConverter(underlying).ConvertFromInvariantString(element.Value);
        }
    }
}

namespace Enterprise.Configuration.Transport
{
    public interface ISettingsService
    {
        string GetSerializedSettings(string subsetTypeName);

        void SetSerializedSettings(string subsetTypeName, string serializedSettings);
    }
}
