/*
 * Extends SettingsContainer with a server product installation list that callers can set.
 */
namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    using global::Configuration.SecurityForExchange.ExchangeServer;
    using Enterprise.Configuration;

    public sealed class ReportsSettingsContainer: SettingsContainer
    {
        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }
    }
}
