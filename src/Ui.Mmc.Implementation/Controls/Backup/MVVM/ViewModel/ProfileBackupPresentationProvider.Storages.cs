/*
 * Lists the server installations that belong to this provider's profile and have a backend
 * database configuration. It loads the installation list and the profile list from the
 * configuration manager, resolves the profile's members against that list, and returns a new list
 * of the members that have a backend database configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Configuration;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed partial class ProfileBackupPresentationProvider
    {
        private ICollection<IServerProductInstallation3> GetProfileStorages()
        {
            var installations = _configurationManager.Load<IServerProductInstallationList3>();
            return _configurationManager.Load<IProfilesListSubset>().GetProfileByName(_profileName).Members(installations)
                .Where(installation => installation.BackendDatabaseConfiguration != null)
                .ToList();
        }
    }
}
