/*
 * Keeps only the report generation task schedule subsets that belong to the servers of one named
 * profile, and refills itself when a batch load finishes. The caller sets ProfilesListSubset,
 * ServerProductInstallationList and ReportGenerationTaskSchedules before loading, because
 * OnBatchLoaded reads all three. OnBatchLoaded looks up the profile by its stored name and takes
 * the Id of each member server. It then keeps only those local subsets of the global schedule
 * whose Id matches one of the server Ids. As an ObservableCollection, it raises change
 * notifications for any view bound to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Configuration;
using Common.Services;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.GlobalStorage;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Subsets.Notifications;
using Enterprise.Configuration.Subsets.Statistics;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Presenters;
using Ui.Mmc.Implementation.Application;
using Ui.Mmc.Implementation.Nodes.Reports.Services;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Enterprise.Common.Localizing;
using Enterprise.Configuration;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{    
    public sealed class ProfileSubsetBasedReportGenerationTaskSettingsCollection : ObservableCollection<IRenviliaReportGenerationTaskScheduleSettingsSubset>, IBatchLoadable
    {
        /// <summary>
        /// Set once in the constructor, so every reload filters by the same profile.
        /// </summary>
        private readonly string _profileName;

        public ProfileSubsetBasedReportGenerationTaskSettingsCollection(string profileName)
        {
            AdvancedGuard.CheckValuesNotNull(profileName);
            _profileName = profileName;
        }

        public IProfilesListSubset ProfilesListSubset { get; set; }

        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        public IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset ReportGenerationTaskSchedules { get; set; }

        /// <summary>
        /// Nothing is prepared at the start of a batch, because all filtering waits until the
        /// properties are loaded.
        /// </summary>
        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
            // Materialized once, so the profile lookup and member query are not repeated for every
            // subset tested below.
            var profileServerIds = GetProfileServerIds().ToArray();

            // Ids match ignoring case, so a subset with Id "srv1" is kept when the profile has a
            // server "SRV1".
            this.ReplaceContentWithRange(ReportGenerationTaskSchedules.LocalSubsets.Where(subset => profileServerIds.Any(serverId => serverId.Equals(subset.Id, StringComparison.OrdinalIgnoreCase))));
        }

        private IEnumerable<string> GetProfileServerIds()
        {
            return ProfilesListSubset.GetProfileByName(_profileName).Members(ServerProductInstallationList)
                .Select(item => item.Id);
        }
    }
}
