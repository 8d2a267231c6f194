/*
 * Reads and deletes stored reports on a named server by resolving that server's IReportBrowser
 * through the provider factory. Nothing is cached, so every GetBody or Remove call asks the
 * factory again for the server's provider.
 */
using Common.Services;
using Common.Statistics;
using Enterprise.Common;
using Enterprise.Common.Services;

namespace Ui.Mmc.Implementation.Nodes.Reports.Services
{
    public class DistributedReportBrowser : IDistributedReportBrowser
    {
        private readonly IProviderFactory _serviceProviderFactory;

        public DistributedReportBrowser(IProviderFactory serviceProviderFactory)
        {
            AdvancedGuard.CheckValuesNotNull(new {serviceProviderFactory});

            _serviceProviderFactory = serviceProviderFactory;
        }

        /// <summary>
        /// Returns the report body as text; the list view model writes it to a file or wraps it in
        /// a report for display.
        /// </summary>
        public string GetBody(string serverIdentity, string reportId)
        {
            IReportBrowser reportBrowserForServer = GetReportBrowserForServer(serverIdentity);

            return reportBrowserForServer.GetReportBody(reportId);
        }

        public void Remove(string serverIdentity, string reportId)
        {
            IReportBrowser reportBrowserForServer = GetReportBrowserForServer(serverIdentity);

            reportBrowserForServer.Remove(reportId);
        }

        private IReportBrowser GetReportBrowserForServer(string serverIdentity)
        {
            IProvider provider = _serviceProviderFactory.GetProvider(serverIdentity);

            return provider.GetService<IReportBrowser>();
        }
    }
}
