/*
 * Turns the update statuses of all databases into one update component state. Each status becomes
 * a ComponentUpdaterState, the resulting array is merged, and the merged state is rendered with
 * the resource provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Common.Dashboard;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public class UpdateComponentStateDescriptorProvider
    {
        public UpdateComponentStateDescriptorProvider(ICurrentTimeProvider currentTimeProvider, IResourceProvider resourceProvider,
            TimeSpan antivirusBaseObsolescenceThreshold, TimeSpan antispamBaseObsolescenceThreshold,
            IEnumerable<DatabaseUpdateStatus> databaseUpdateStatus)
        {
            var updaterState = ComponentUpdaterState
                .Merge(databaseUpdateStatus
                    .Select(
                        status =>
                            {
                                bool isConsistent = status.IsConsistent;
                                bool lastUpdateSucceeded = status.LastUpdateSucceeded;
                                // Bases count as current only when they have an issue date no
                                // older than the threshold for their type; Antivirus uses its own
                                // threshold and every other type uses the antispam one. Example:
                                // bases issued 30 hours ago with a 24-hour threshold give false,
                                // and a missing issue date always gives false.
                                bool basesUpToDate = status.IssueDate.HasValue
                                    && currentTimeProvider.GetCurrentUtcTime().Subtract(status.IssueDate.Value)
                                        <= (status.Type == DatabaseType.Antivirus
                                            ? antivirusBaseObsolescenceThreshold
                                            : antispamBaseObsolescenceThreshold);
                                return new ComponentUpdaterState(isConsistent, lastUpdateSucceeded, basesUpToDate);
                            }).ToArray());
            ComponentStateViewModel = updaterState.ToComponentStateViewModel(resourceProvider);
        }

        public ComponentStateViewModel ComponentStateViewModel { get; private set; }
    }
}
