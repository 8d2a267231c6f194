/*
 * Distinguishes antivirus from antispam databases on the dashboard.
 */
namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public enum DashboardDatabaseType
    {
        Antivirus,
        Antispam
    }
}
