// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.Ksn): the kind of KSN cloud the server uses.
namespace Enterprise.Configuration.Subsets.Ksn
{
    public enum KsnCloudType
    {
        Disabled,
        Global,
        Private
    }

    public interface IKsnCloudSettingsSubset4
    {
        KsnCloudType KsnCloudType { get; set; }
    }
}
