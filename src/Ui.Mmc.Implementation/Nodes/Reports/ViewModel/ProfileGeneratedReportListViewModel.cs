/*
 * Narrows a generated-report list to one profile. The report host servers are the FQDNs of the
 * server installations that are members of that profile. ProfilesListSubset and
 * ServerProductInstallationList must be set before the base class asks for host names.
 */
using System.Linq;
using Enterprise.Common;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Ui.Mmc.Implementation.Nodes.Reports.Model;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    public class ProfileGeneratedReportListViewModel : GeneratedReportListViewModelBase
    {
        private readonly string _profileName;

        public ProfileGeneratedReportListViewModel(GeneratedReportListViewModelArguments arguments, string profileName)
            : base(arguments)
        {
            AdvancedGuard.CheckValuesNotNull(new { profileName });
            _profileName = profileName;
        }

        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        public IProfilesListSubset ProfilesListSubset { get; set; }

        /// <summary>
        /// Looks the profile up by name on every call, so it reflects current membership. The
        /// result keeps the order returned by Members, and a profile with no members yields an
        /// empty array.
        /// </summary>
        protected override string[] GetReportHostServerNames()
        {
            return ProfilesListSubset.GetProfileByName(_profileName)
                .Members(ServerProductInstallationList)
                .Select(installation => installation.ServerFqdn)
                .ToArray();
        }
    }
}
