/*
 * Holds the dashboard's per-component statistics view models. Each call to
 * PropagateStatisticsDetails replaces all four of them. Each replacement is built from the
 * component's deployment state, localized labels and its dated statistics. The setters raise
 * change notification so views bind to the new instances. The resource provider and date format
 * supplied at construction are reused for every rebuild. Before the first call, all four
 * properties are null.
 */
using System.Globalization;
using Common.Dashboard;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public class DashboardStatisticsViewModel : ViewModelBase
    {
        readonly IResourceProvider _resourceProvider;
        readonly DateTimeFormatInfo _dateTimeFormatInfo;
        DashboardComponentStatisticsViewModel _mailboxAntivirusStatistics;
        DashboardComponentStatisticsViewModel _transportAntivirusStatistics;
        DashboardComponentStatisticsViewModel _antispamStatistics;
        DashboardContentReputationStatisticsViewModel _contentReputationStatistics;

        public DashboardStatisticsViewModel(IResourceProvider resourceProvider, DateTimeFormatInfo dateTimeFormatInfo)
        {
            _resourceProvider = resourceProvider;
            _dateTimeFormatInfo = dateTimeFormatInfo;
        }

        public DashboardComponentStatisticsViewModel MailboxAntivirusStatistics
        {
            get
            {
                return _mailboxAntivirusStatistics;
            }

            // Notifies on every assignment with no equality check; each propagation supplies a new
            // instance anyway.
            private set
            {
                _mailboxAntivirusStatistics = value;
                InvokePropertyChanged(() => MailboxAntivirusStatistics);
            }
        }

        public DashboardComponentStatisticsViewModel TransportAntivirusStatistics
        {
            get
            {
                return _transportAntivirusStatistics;
            }

            private set
            {
                _transportAntivirusStatistics = value;
                InvokePropertyChanged(() => TransportAntivirusStatistics);
            }
        }

        public DashboardComponentStatisticsViewModel AntispamStatistics
        {
            get
            {
                return _antispamStatistics;
            }

            private set
            {
                _antispamStatistics = value;
                InvokePropertyChanged(() => AntispamStatistics);
            }
        }

        public DashboardContentReputationStatisticsViewModel ContentReputationStatistics
        {
            get
            {
                return _contentReputationStatistics;
            }

            private set
            {
                _contentReputationStatistics = value;
                InvokePropertyChanged(() => ContentReputationStatistics);
            }
        }

        /// <summary>
        /// Builds all four view models from one snapshot, so they always reflect the same
        /// statistics and deployment details. mailboxStatisticsSource feeds only the mailbox
        /// antivirus header.
        /// </summary>
        public void PropagateStatisticsDetails(StatisticsDetails statisticsDetails, ProductDeploymentDetails deploymentDetails, string mailboxStatisticsSource)
        {
            // Omits the last two constructor arguments, so the optional bad verdict stays off with
            // an empty label.
            MailboxAntivirusStatistics =
                new DashboardComponentStatisticsViewModel(
                    _resourceProvider.GetString_Dasboard_MailboxAntivirusStatisticsHeader(mailboxStatisticsSource),
                    deploymentDetails.MailboxAntivirus.State,
                    _resourceProvider.GetString_Dashboard_TotalObjectCount(),
                    _resourceProvider.GetString_Dashboard_VerdictVarietyVirus(),
                    _resourceProvider.GetString_Dashboard_VerdictVarietyNotVirus(),
                    statisticsDetails.MailboxAntivirusStatistics,
                    _dateTimeFormatInfo);

            // The only component that enables the optional bad verdict. Its count is labeled with
            // the attachment filtering text.
            TransportAntivirusStatistics =
                new DashboardComponentStatisticsViewModel(
                    _resourceProvider.GetString_Dasboard_TransportAntivirusStatisticsHeader(),
                    deploymentDetails.TransportAntivirus.State,
                    _resourceProvider.GetString_Dashboard_TotalEmailCount(),
                    _resourceProvider.GetString_Dashboard_VerdictVarietyVirus(),
                    _resourceProvider.GetString_Dashboard_VerdictVarietyNotVirus(),
                    statisticsDetails.TransportAntivirusStatistics,
                    _dateTimeFormatInfo,
                    true,
                    _resourceProvider.GetString_Dashboard_VerdictVarietyAttachmentFiltering());

            // Uses the dated part of the antispam details. The content reputation part of the same
            // details goes to a separate view model below.
            AntispamStatistics =
                new DashboardComponentStatisticsViewModel(
                    _resourceProvider.GetString_Dasboard_AntispamStatisticsHeader(),
                    deploymentDetails.Antispam.State,
                    _resourceProvider.GetString_Dashboard_TotalEmailCount(),
                    _resourceProvider.GetString_Dashboard_VerdictVarietySpamOrPhishing(),
                    _resourceProvider.GetString_Dashboard_VerdictVarietyNotSpamOrPhishing(),
                    statisticsDetails.AntispamStatisticsDetails.DatedVerdictStatistics,
                    _dateTimeFormatInfo);

            // Shares the antispam component's state, because no separate deployment entry is read
            // for content reputation.
            ContentReputationStatistics =
                new DashboardContentReputationStatisticsViewModel(
                    statisticsDetails.AntispamStatisticsDetails.ContentReputationStatistics,
                    deploymentDetails.Antispam.State);
        }
    }
}
