// Stand-in for the maker's framework (Enterprise.Common.XmlSerialization): objects to XML and back, subsets included.
using System;
using Enterprise.Configuration.Storage;

namespace Enterprise.Common.XmlSerialization
{
    public interface IXmlSerializerProvider
    {
        string Serialize(object value);

        T Deserialize<T>(string serialized, Type implementationType);
    }

    public static class XmlSerializerProviderExtensions
    {
        public static T DeserializeSubset<T>(this IXmlSubsetSerializerProvider serializer, string serialized)
        {
            var value = serializer.DeserializeSubset(typeof(T), serialized);
            if (!(value is T))
            {
                throw new InvalidOperationException(string.Format("The content is not a {0}", typeof(T).Name));
            }
            return (T)value;
        }
    }
}
