// Stand-in for the maker's WPF helpers (Enterprise.Ui.Mmc.Common.Dashboard): what the licence views show of a key.
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Ui.Mmc.Common.Dashboard
{
    public static class LicenseKeyExtensions
    {
        public static bool IsActivationTicketInstalled(this LicenseKeyInfo2 key)
        {
            return key.IsInstalled && key.IsTicketInstalled;
        }
    }
}
