// Stand-in for the maker's framework (Enterprise.Common.XmlSerialization): the provider of XML serializers.
namespace Enterprise.Common.XmlSerialization
{
    public interface IXmlSerializerProvider
    {
    }
}
