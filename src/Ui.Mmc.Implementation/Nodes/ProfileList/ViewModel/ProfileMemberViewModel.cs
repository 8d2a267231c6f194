/*
 * Wraps one server installation for display in a profile's member list, exposing only the display
 * name computed once from the installation at construction.
 */
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Utils;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{
	public class ProfileMemberViewModel : ViewModelBase
	{
		public ProfileMemberViewModel(IServerProductInstallation3 serverProductInstallation)
		{
			AdvancedGuard.CheckValuesNotNull(new { serverProductInstallation });
			this.DisplayName = serverProductInstallation.DisplayName();
		}

		public string DisplayName { get; private set; }
	}
}
