// Stand-in for the maker's framework (Enterprise.Common.XmlSerialization): the provider of XML serializers.
namespace Enterprise.Common.XmlSerialization
{
    public interface IXmlSerializerProvider
    {
        string Serialize(object value);

        T Deserialize<T>(string serialized, System.Type implementationType);
    }
}
