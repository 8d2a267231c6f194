// Stand-in for the product's service on one mail server: what its dashboard shows (component states, licence, bases, the last seven days' statistics), and its bases updates.
using System;
using System.IO;
using System.Linq;
using ClusterAwareness.Interfaces;
using Common.Dashboard;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.Updates;
using Enterprise.Common.Updater;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Ui.Mmc.Presentation.TaskManaging;

namespace SecurityForExchange.Servers
{
    public partial class SecurityServer : IRemoteTaskManager
    {
        public void StartTask(string taskName)
        {
            if (StartScan(taskName))
            {
                return;
            }
            var type = (DatabaseType)Enum.Parse(typeof(DatabaseType), taskName.Replace("Update", string.Empty));
            var settings = (IUpdaterTaskSettings)GetSubset(type == DatabaseType.Antivirus ? typeof(IAntivirusUpdaterTaskSubset2) : typeof(IAntispamUpdaterTaskSubset));
            var previous = GetBases().Single(bases => bases.Type == type);
            var now = DateTime.UtcNow;
            var bases = string.IsNullOrEmpty(settings.UpdateSourceFolder) || !Directory.Exists(settings.UpdateSourceFolder) ? new FileInfo[0] : new DirectoryInfo(settings.UpdateSourceFolder).GetFiles();
            SetBases(bases.Length > 0
                ? new DatabaseUpdateStatus(type, true, true, UpdateResultCode.Succeeded, now, bases.Max(file => file.LastWriteTimeUtc), TimeSpan.Zero, false)
                : new DatabaseUpdateStatus(type, previous.IsConsistent, false, UpdateResultCode.SourceUnavailable, now, previous.IssueDate, TimeSpan.Zero, false));
        }

        private IUpdateStatusSubset GetUpdateStatus(Type subsetType)
        {
            var bases = GetBases().Single(item => item.Type == (subsetType == typeof(IAntivirusUpdateStatusSubset) ? DatabaseType.Antivirus : DatabaseType.Antispam));
            var status = (IUpdateStatusSubset)_creator.CreateObject(subsetType);
            status.LastUpdateResultCode = bases.LastUpdateResultCode;
            status.DateOfLastUpdate = bases.DateOfLastUpdate;
            status.BasesIssueDate = bases.IssueDate;
            return status;
        }

        public DashboardData ProvideData()
        {
            var brief = ProvideBriefData(false);
            var details = brief.DeploymentDetails;
            var domain = ActiveDirectory.Current;
            var installations = domain == null ? null : domain.Load<IServerProductInstallationList3>();
            var profile = domain == null ? null : domain.Load<IProfilesListSubset>().Profiles.FirstOrDefault(item => item.Members(installations).Contains(installations.GetServerByIdentifier(Name)));
            return new DashboardData(
                new ProductDeploymentDetails(Name, ClusterName, ClusterType == ClusterType.DatabaseAvailabilityGroup ? MailboxConfigurationType.DataAvailabilityGroup : MailboxConfigurationType.Standalone,
                    ToDashboardState(details.Antispam), ToDashboardState(details.TransportAntivirus), ToDashboardState(details.MailboxAntivirus), ToDashboardState(details.AttachmentFiltering),
                    ToDashboardState(details.SqlServer), details.ProductVersion, IsWatchdogServiceAccountInWatchdogGroup),
                brief.BaseLicensingDetails,
                brief.DatabaseUpdateStatuses.ToArray(),
                new StatisticsDetails(LastWeek("AntivirusEws"), LastWeek("AntivirusTransport"), new AntispamStatisticsDetails(new ContentReputationStatistics(), LastWeek("Antispam"))),
                profile == null ? null : profile.DisplayName);
        }

        private DatedVerdictStatistics[] LastWeek(string componentId)
        {
            var today = DateTime.Now.Date;
            var recorded = GetStatistics(componentId, today.AddDays(-6), today);
            return Enumerable.Range(0, 7).Select(day => today.AddDays(day - 6))
                .Select(day => recorded.FirstOrDefault(item => item.Date == day) ?? new DatedVerdictStatistics(day, new VerdictStatistics())).ToArray();
        }

        private static ProductComponentStateWithDescription ToDashboardState(ProductComponentStateWithDescription state)
        {
            switch (state.State)
            {
                case ProductComponentState.Working:
                    return new ProductComponentStateWithDescription(ProductComponentState.Enabled, state.ErrorMessage);
                case ProductComponentState.WorksWithErrors:
                    return new ProductComponentStateWithDescription(ProductComponentState.Degraded, state.ErrorMessage);
                case ProductComponentState.NotInstalled:
                case ProductComponentState.NotApplicable:
                    return new ProductComponentStateWithDescription(ProductComponentState.Absent, state.ErrorMessage);
                case ProductComponentState.Undefined:
                    return new ProductComponentStateWithDescription(ProductComponentState.Unknown, state.ErrorMessage);
                default:
                    return state;
            }
        }
    }
}
