/*
 * Switches the result pane to one of six destinations: license, antivirus updates, antispam
 * updates, protection, settings or profiles.
 */
namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel {
    public interface IResultPaneNavigationManager
    {
        void NavigateToLicensePane();
        void NavigateToAntivirusUpdatesPane();
        void NavigateToAntispamUpdatesPane();
        void NavigateToProtectionPane();
        void NavigateToSettingsPane();
        void NavigateToProfilesPane();
    }
}
