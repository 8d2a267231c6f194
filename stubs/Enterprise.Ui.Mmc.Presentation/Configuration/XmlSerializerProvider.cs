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

    public sealed class XmlSerializerProvider : IXmlSerializerProvider
    {
        private readonly IXmlSubsetSerializerProvider _subsetSerializer;

        public XmlSerializerProvider(IXmlSubsetSerializerProvider subsetSerializer)
        {
            _subsetSerializer = subsetSerializer;
        }

        public string Serialize(object value)
        {
            return _subsetSerializer.SerializeSubset(value);
        }

        public T Deserialize<T>(string serialized, Type implementationType)
        {
            var value = _subsetSerializer.DeserializeSubset(typeof(T), serialized);
            if (!(value is T))
            {
                throw new InvalidOperationException(string.Format("The content is not a {0}", typeof(T).Name));
            }
            return (T)value;
        }
    }
}
