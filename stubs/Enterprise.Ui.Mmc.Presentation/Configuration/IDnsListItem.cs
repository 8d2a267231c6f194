// Stand-in for the maker's framework (Enterprise.Configuration.Subsets): a DNS list zone with its weight; the zone is a DNS domain name.
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace Enterprise.Configuration.Subsets
{
    public interface IDnsListItem
    {
        [RegexValidator(@"^(?=.{1,253}$)([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+[A-Za-z]{2,63}\.?$", MessageTemplate = "The zone is not a DNS domain name.")]
        string Zone { get; set; }

        int Weight { get; set; }
    }
}
