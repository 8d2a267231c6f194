/*
 * Reports a fixed status for one profile. The name and display name are copied at construction,
 * and every call builds a new ServerProfileStatus from them with true as its third argument.
 */
using Common.Configuration;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{
	public class ProfileStatusProvider : IServerProfileStatusProvider
	{
		public ProfileStatusProvider(IProfileSettings profileSettings)
		{
			AdvancedGuard.CheckValuesNotNull(new { profileSettings.Name, profileSettings.DisplayName });

			this._profileName = profileSettings.Name;
			this._profileDisplayName = profileSettings.DisplayName;
		}

		public ServerProfileStatus GetServerProfileStatus() =>
			new ServerProfileStatus(this._profileName, this._profileDisplayName, true);

		private readonly string _profileName, _profileDisplayName;
	}
}
