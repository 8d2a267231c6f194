using Microsoft.ManagementConsole;

namespace Ui.Mmc.Implementation {
    public class SecurityForExchangeSnapIn : SnapIn
    {
        protected override void OnInitialize()
        {
            RootNode = new ScopeNode { DisplayName = "Security for Exchange", ImageIndex = MmcIcons.Logotype, SelectedImageIndex = MmcIcons.Logotype };
        }
    }
}
