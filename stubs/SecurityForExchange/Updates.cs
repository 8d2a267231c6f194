// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.Updates, .Antivirus): the bases-update subsets of anti-spam and anti-virus.
using Enterprise.Configuration.Subsets.Updates;

namespace Configuration.SecurityForExchange.Updates
{
    public interface IAntispamUpdaterTaskSubset : IUpdaterTaskSettings
    {
    }

    public interface IAntispamUpdateStatusSubset : IUpdateStatusSubset
    {
    }
}

namespace Configuration.SecurityForExchange.Antivirus
{
    public interface IAntivirusUpdaterTaskSubset2 : IUpdaterTaskSettings
    {
    }

    public interface IAntivirusUpdateStatusSubset : IUpdateStatusSubset
    {
    }
}
