/*
 * Extends SettingsContainer with a settable IVsapiScanningSettings2 property.
 */
using Configuration.SecurityForExchange.Antivirus;

using Enterprise.Configuration;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public class VsapiScanningSettingsContainer : SettingsContainer
    {
        public IVsapiScanningSettings2 VsapiScanningSettings { get; set; }
    }
}
