/*
 * Groups the profile dashboard pieces (header, base license and per-server state list) into one
 * view model for binding. It takes part in batch loading only as a target, and both batch hooks do
 * nothing.
 */
using Enterprise.Common;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Configuration.SecurityForExchange.ExchangeServer;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public sealed class ProfileViewModel : ViewModelBase, IBatchLoadable
    {
        public ProfileViewModel(string header, ProfileDashboardLicenseViewModel baseLicenseViewModel, ServerStatesListViewModel serverStatesListViewModel)
        {
            Header = header;
            BaseLicense = baseLicenseViewModel;
            ServerStatesListViewModel = serverStatesListViewModel;
        }

        public string Header { get; private set; }
        public ProfileDashboardLicenseViewModel BaseLicense { get; private set; }
        public ServerStatesListViewModel ServerStatesListViewModel { get; private set; }
        /// <summary>
        /// Unlike the other properties, this one is settable after construction; nothing in this
        /// class reads it.
        /// </summary>
        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
        }
    }
}
