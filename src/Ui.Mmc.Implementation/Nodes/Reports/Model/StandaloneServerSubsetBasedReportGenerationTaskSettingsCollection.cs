/*
 * Keeps only the report task schedule subsets that apply to one server, or to every member of its
 * DAG cluster. The caller sets the three properties before loading. OnBatchLoaded then collects
 * the relevant server identifiers. It keeps only those local subsets of the global schedule whose
 * Id matches one of them, ignoring case.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.GlobalStorage;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Subsets;
using Enterprise.Common;
using Enterprise.Common.Collections;
using ClusterAwareness.Interfaces;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public sealed class StandaloneServerSubsetBasedReportGenerationTaskSettingsCollection : ObservableCollection<IRenviliaReportGenerationTaskScheduleSettingsSubset>, IBatchLoadable
    {
        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        public IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset GlobalReportGenerationTaskSchedules { get; set; }

        public void OnStartBatchLoading()
        {
        }

        public IServerProductInstallation3 ServerProductInstallation { get; set; }

        public void OnBatchLoaded()
        {
            // Not materialized, so in the cluster case the Select is enumerated again for each
            // subset tested.
            var relevantServerIds = GetRelevantServerIds();

            this.ReplaceContentWithRange(GlobalReportGenerationTaskSchedules.LocalSubsets.Where(reportTaskSchedule => ReportTaskScheduleIsRelatedToServer(reportTaskSchedule, relevantServerIds)));
        }

        private IEnumerable<string> GetRelevantServerIds()
        {
            // For a DAG member, the schedules of all cluster members apply: a server in cluster D1
            // with members A and B keeps subsets with Id A or B. Any other cluster type gives just
            // the server's own identifier.
            if (ServerProductInstallation.ClusterType == ClusterType.DagMember)
                return ServerProductInstallationList.GetDagClusterMembers(ServerProductInstallation.ClusterName).Select(item => item.ServerIdentifier);

            return new[] { ServerProductInstallation.ServerIdentifier };
        }

        private static bool ReportTaskScheduleIsRelatedToServer(IIdentifiable subset, IEnumerable<string> taskIdsRelatedToServer)
        {
            // Returns false when the identifier list is empty, so no subset is kept in that case.
            return taskIdsRelatedToServer.Any(relatedTaskId => subset.Id.Equals(relatedTaskId, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
