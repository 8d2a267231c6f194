/*
 * Reads or removes a report's body on a given server by report identifier.
 */
using Microsoft.Win32;

namespace Ui.Mmc.Implementation.Nodes.Reports.Services {
    public interface IDistributedReportBrowser
    {
        string GetBody(string serverIdentity, string reportId);
        void Remove(string serverIdentity, string reportId);
    }
}
