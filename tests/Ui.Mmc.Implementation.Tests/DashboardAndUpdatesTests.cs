/*
 * Tests the server dashboard, the bases-update panes, the profile licence box and the report time
 * frame. Most tests seed simulated server state (version, component states, statistics, base issue
 * dates, subsets), start a RunningConsole, show a node and read its pane view model. ShowDashboard
 * always shows mail1, and Bases picks one database status by type, throwing unless exactly one
 * matches. Changes made after the first load are picked up by awaiting the node's LoadCommand
 * around a refresh, an apply or an update action. The report time frame test uses no console at
 * all.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common.Dashboard;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.Updates;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Updater;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.MmcActions;
using Resources.Strings;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Ui.Mmc.Implementation.Nodes.Updater.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class DashboardAndUpdatesTests
    {
        /// <summary>
        /// Expected texts come from this invariant-culture provider and must match what the console
        /// resolves.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.InvariantCulture);

        /// <summary>
        /// Uses the fixed name mail1, so every caller must have started a server with that name.
        /// </summary>
        private static DashboardViewModel ShowDashboard(RunningConsole console)
        {
            return (DashboardViewModel)console.Show("mail1").PaneViewModel;
        }

        /// <summary>
        /// Single throws if the dashboard has no status, or more than one, for the given database
        /// type.
        /// </summary>
        private static DashboardDatabaseStatusViewModel Bases(DashboardViewModel dashboard, DashboardDatabaseType type)
        {
            return dashboard.DatabaseUpdateStatuses.Single(status => status.DatabaseType == type);
        }

        [Fact]
        public void TheServerDashboardShowsVersionComponentsLicenceBasesAndTheLastSevenDaysStatistics()
        {
            using (var console = new RunningConsole())
            {
                // Seeds one server with three components, a version, one component error, a
                // watchdog account outside its group, profile membership and one day of
                // statistics, all before Start so the first load sees them.
                console.StartDomain();
                var server = console.StartServer("mail1", "Antispam", "AntivirusEws", "AntivirusTransport");
                server.ProductVersion = "9.1.2";
                server.SetComponentState("AntivirusEws", ProductComponentState.WorksWithErrors, "The agent stopped.");
                server.IsWatchdogServiceAccountInWatchdogGroup = false;
                console.AddProfile("Sales", "mail1");
                server.RecordStatistics("AntivirusTransport", DateTime.Now.Date.AddDays(-1), new VerdictStatistics(200, 20, 10, 170, 0));
                console.Start("mail1");

                var dashboard = ShowDashboard(console);

                // The raw version 9.1.2 is shown with a "v." prefix.
                Assert.Equal("v.9.1.2", dashboard.ProductVersion);
                Assert.Equal("mail1", dashboard.InstanceName);
                Assert.Equal(ResourceProvider.GetString_Profile_ServerProfile("Sales"), dashboard.ProfileHeader);
                // Errors appear in this order: the component's own description first, then the
                // watchdog group error.
                Assert.Equal(new[] { "The agent stopped.", ResourceProvider.GetString_Dashbord_WatchdogServiceAccountNotMemberOfSecurityGroupError("Renvilia Watchdog Service") },
                    dashboard.ComponentsErrors.Select(error => error.Description));
                // Three installed component IDs yield four dashboard entries. The seeded
                // WorksWithErrors state shows as Degraded, and the attachment module shows as
                // Disabled.
                Assert.Equal(4, dashboard.ProductComponents.Count);
                Assert.Equal(ProductComponentState.Degraded, dashboard.ProductComponents.Single(component => component.Description.Contains(ResourceProvider.GetString_Antivirus_VsapiAgent())).State);
                Assert.Equal(ProductComponentState.Disabled, dashboard.ProductComponents.Single(component => component.Description.Contains(ResourceProvider.GetString_Dashboard_AttachmentFilteringModule())).State);
                // No licence was seeded, so the key is Invalid and the functionality text says
                // there is no support.
                Assert.Equal(KeyStatus.Invalid, dashboard.BaseLicense.KeyStatus);
                Assert.Equal(ResourceProvider.GetString_Licensing_KeyDoesNotProvideSupport(), dashboard.BaseLicense.Functionality);
                // No antivirus bases were seeded, so they count as not present or not up to date.
                Assert.False(Bases(dashboard, DashboardDatabaseType.Antivirus).BasesIssueDateViewModel.AreBasesArePresentAndUpToDate);
                var transport = dashboard.ComponentStatistics.TransportAntivirusStatistics;
                Assert.True(transport.Installed && transport.Running);
                Assert.Equal("200", transport.TotalCount);
                // 20 bad out of 200 total is shown as "20 (10%)".
                Assert.Equal("20 (10%)", transport.BadCountAndPercentage);
                // Only yesterday was recorded, yet the week view has seven entries, one per day of
                // the last week.
                Assert.Equal(7, transport.LastWeekStatistics.Count);
                Assert.False(dashboard.ComponentStatistics.MailboxAntivirusStatistics.Running);
            }
        }

        [Fact]
        public void AntivirusBasesAreOutdatedAfterSevenDaysAndAntispamBasesAfterOneDay()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // Antivirus bases are 8.5 days old and antispam bases are 23 hours old, straddling
                // the two limits.
                server.SetBases(new DatabaseUpdateStatus(DatabaseType.Antivirus, true, true, DateTime.UtcNow.AddDays(-8.5)));
                server.SetBases(new DatabaseUpdateStatus(DatabaseType.Antispam, true, true, DateTime.UtcNow.AddHours(-23)));
                console.Start("mail1");
                var dashboard = ShowDashboard(console);

                var antivirus = Bases(dashboard, DashboardDatabaseType.Antivirus).BasesIssueDateViewModel;
                // The 8.5-day age appears as "8" in the heavily-outdated tooltip.
                Assert.Equal(ResourceProvider.GetString_Update_AvBasesOutdated("8"), antivirus.HeavilyOutdatedBasesTooltip);
                // 23 hours is within the one-day limit for antispam.
                Assert.True(Bases(dashboard, DashboardDatabaseType.Antispam).BasesIssueDateViewModel.AreBasesArePresentAndUpToDate);

                // At 6 days antivirus is back within seven days, while 26 hours puts antispam past
                // one day and its tooltip shows "26".
                server.SetBases(new DatabaseUpdateStatus(DatabaseType.Antivirus, true, true, DateTime.UtcNow.AddDays(-6)));
                server.SetBases(new DatabaseUpdateStatus(DatabaseType.Antispam, true, true, DateTime.UtcNow.AddHours(-26)));
                // The assertions after this refresh read the dashboard instance taken before it,
                // so the refresh updates that view model in place.
                RunningConsole.Await(console.Node("mail1").LoadCommand, console.Node("mail1").Refresh);

                Assert.True(Bases(dashboard, DashboardDatabaseType.Antivirus).BasesIssueDateViewModel.AreBasesArePresentAndUpToDate);
                Assert.Equal(ResourceProvider.GetString_Update_AsBasesOutdated("26"), Bases(dashboard, DashboardDatabaseType.Antispam).BasesIssueDateViewModel.HeavilyOutdatedBasesTooltip);
            }
        }

        [Fact]
        public void EachDashboardLinkSelectsItsNode()
        {
            using (var console = new RunningConsole())
            {
                // With admin listed as a product administrator, the dashboard offers navigation
                // commands.
                console.StartDomain().ProductAdministrators.Add("admin");
                console.StartServer("mail1");
                console.Start("mail1");
                var dashboard = ShowDashboard(console);
                Assert.True(dashboard.AreNavigationCommandsAvailable);

                // Each activator must select the node at the given display-name path, compared by
                // reference.
                dashboard.ProtectionSettingsActivator.Execute(null);
                Assert.Same(console.Node("mail1", "Server protection"), console.SnapIn.SelectedNode);
                dashboard.BaseLicense.LicenseSettingsActivator.Execute(null);
                Assert.Same(console.Node("mail1", "Licensing"), console.SnapIn.SelectedNode);
                Bases(dashboard, DashboardDatabaseType.Antivirus).UpdateSettingsActivator.Execute(null);
                Assert.Same(console.Node("mail1", "Updates", "Antivirus bases update"), console.SnapIn.SelectedNode);
                Bases(dashboard, DashboardDatabaseType.Antispam).UpdateSettingsActivator.Execute(null);
                Assert.Same(console.Node("mail1", "Updates", "Antispam bases update"), console.SnapIn.SelectedNode);
                dashboard.ProfilesPaneActivator.Execute(null);
                Assert.Same(console.Node("Profiles"), console.SnapIn.SelectedNode);
            }
        }

        [Fact]
        public void UpdateSettingsAreSavedAnUpdateStartsAndOutdatedBasesAreWarned()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // The server's antispam bases start 50 hours old.
                server.SetBases(new DatabaseUpdateStatus(DatabaseType.Antispam, true, true, DateTime.UtcNow.AddHours(-50)));
                console.Start("mail1");
                // A local source folder holds an antispam.dat written 30 hours ago. After the
                // update the tooltip reports 30 hours, matching that file rather than the server's
                // 50.
                var folder = Directory.CreateDirectory(Path.Combine(console.Home, "bases")).FullName;
                var bases = Path.Combine(folder, "antispam.dat");
                File.WriteAllText(bases, "bases");
                File.SetLastWriteTimeUtc(bases, DateTime.UtcNow.AddHours(-30));
                // Answers the folder-selection input request with the full folder path and
                // confirms it.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    ((InputRequest)dialog).Value = folder;
                    return DialogResult.OK;
                };
                var updates = (UpdatesPaneViewModel)console.Show("mail1", "Updates").PaneViewModel;
                Assert.True(updates.AntispamUpdateSettingsVisible);
                var node = console.Show("mail1", "Updates", "Antispam bases update");
                var antispam = (AntispamUpdaterViewModel)node.PaneViewModel;
                // The Updates pane and the child node share one antispam view model instance.
                Assert.Same(updates.AntispamUpdates, antispam);
                Assert.Equal(ResourceProvider.GetString_Update_AsBasesOutdated("50"), antispam.BasesIssueDate.HeavilyOutdatedBasesTooltip);
                Assert.Equal(ResourceProvider.GetString_Update_HasNotBeenRun(), antispam.LastUpdateResult);

                string changed = null;
                antispam.PropertyChanged += (sender, args) => changed = args.PropertyName;
                // A relative folder name fails validation: ValidationInformation is the last
                // property raised and the stored folder stays empty.
                antispam.UpdateSourceFolder = "bases";
                Assert.False(antispam.IsValidationSucceeded);
                Assert.Equal("ValidationInformation", changed);
                Assert.Empty(antispam.UpdateSourceFolder);
                // Choosing the folder through the dialog stores the full path, which passes
                // validation.
                antispam.SelectUpdateSourceCommand.Execute(null);
                Assert.True(antispam.IsValidationSucceeded);
                // Apply runs with both the save and the following load awaited, so the server
                // subset is checked only after both finish.
                RunningConsole.Await(node.LoadCommand, () => RunningConsole.Await(node.SaveCommand, node.Apply));
                Assert.Equal(folder, server.GetSubset<IAntispamUpdaterTaskSubset>().UpdateSourceFolder);

                // The node's single action item starts the update. It is awaited through the load,
                // so the result and base date are read afterwards.
                RunningConsole.Await(node.LoadCommand, () => ((MmcActionsPaneItem)node.ActionsPaneItems.Single().Tag).Execute());
                Assert.True(antispam.IsUpdateRequested);
                Assert.Equal(AttributeBasedEnumValueLocalizer<UpdateResultCode>.GetLocalizedValue(UpdateResultCode.Succeeded, ResourceProvider), antispam.LastUpdateResult);
                Assert.Equal(ResourceProvider.GetString_Update_AsBasesOutdated("30"), antispam.BasesIssueDate.HeavilyOutdatedBasesTooltip);

                // The bases file is deleted before the update runs again. After the refresh the
                // last result still reads Succeeded.
                File.Delete(bases);
                ((MmcActionsPaneItem)node.ActionsPaneItems.Single().Tag).Execute();
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Assert.Equal(AttributeBasedEnumValueLocalizer<UpdateResultCode>.GetLocalizedValue(UpdateResultCode.Succeeded, ResourceProvider), antispam.LastUpdateResult);
                // Showing Updates again returns the same pane view model, not a rebuilt one.
                Assert.Same(updates, console.Show("mail1", "Updates").PaneViewModel);
            }
        }

        [Fact]
        public void AnUpdateFromAMissingSourceFolderFailsAndKeepsTheOldBases()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var settings = server.GetSubset<IAntispamUpdaterTaskSubset>();
                // The source folder points to a path under Home that is never created.
                settings.UpdateSourceFolder = Path.Combine(console.Home, "missing");
                server.SetSubset(settings);
                var issued = DateTime.UtcNow.AddHours(-30);
                server.SetBases(new DatabaseUpdateStatus(DatabaseType.Antispam, true, true, issued));
                console.Start("mail1");
                var node = console.Show("mail1", "Updates", "Antispam bases update");
                var antispam = (AntispamUpdaterViewModel)node.PaneViewModel;

                // The update from the missing folder reports SourceUnavailable. The 30-hour-old
                // bases stay past the one-day limit, so they remain outdated.
                RunningConsole.Await(node.LoadCommand, () => antispam.StartUpdateCommand.Execute(null));

                Assert.Equal(AttributeBasedEnumValueLocalizer<UpdateResultCode>.GetLocalizedValue(UpdateResultCode.SourceUnavailable, ResourceProvider), antispam.LastUpdateResult);
                Assert.False(antispam.BasesIssueDate.AreBasesArePresentAndUpToDate);
            }
        }

        [Fact]
        public void AnUpdateNowActionShowsOnlyWhereItsComponentIsInstalled()
        {
            using (var console = new RunningConsole())
            {
                // Only antivirus components are installed, so the antispam update node gets no
                // action.
                console.StartServer("mail1", "Antivirus", "AntivirusEws");
                console.Start("mail1");

                // Exactly one antivirus action is expected, identified by its display name.
                Assert.Equal(new[] { ResourceProvider.GetString_Update_UpdateAntivirusBasesNow() }, console.Node("mail1", "Updates", "Antivirus bases update").ActionsPaneItems.Select(action => action.DisplayName));
                Assert.Empty(console.Node("mail1", "Updates", "Antispam bases update").ActionsPaneItems);
                var updates = (UpdatesPaneViewModel)console.Show("mail1", "Updates").PaneViewModel;
                Assert.True(updates.AntivirusUpdateSettingsVisible);
                Assert.False(updates.AntispamUpdateSettingsVisible);
            }
        }

        [Fact]
        public void ABasesUpdatePaneOfAProfileMemberIsManagedByTheProfile()
        {
            // mail1 is made a member managed by the Sales profile before the console starts.
            using (var console = LicensingTests.StartConsole(out var member))
            {
                LicensingTests.ManageByProfile(member, console.AddProfile("Sales", "mail1").Name);
                console.Start("mail1");

                var antispam = (AntispamUpdaterViewModel)console.Show("mail1", "Updates", "Antispam bases update").PaneViewModel;
                // The member's own antispam pane reports that the profile already manages it.
                Assert.Equal(ProfileCentralizationState.AlreadyUsedAsService, antispam.ProfileCentralization.ProfileEnvironment.State);
            }
        }

        [Fact]
        public void TheProfileDashboardLicenceBoxShowsTheMembersLicenceAndLinksToTheProfilesLicenceNode()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain().ProductAdministrators.Add("admin");
                console.StartServer("mail1");
                console.AddProfile("Sales", "mail1");
                console.Start();

                var license = ((ProfileViewModel)console.Show("Profiles", "Sales").PaneViewModel).BaseLicense;
                // Licence data arrives asynchronously. The loop polls up to 100 times at 50 ms
                // (about 5 seconds) while Status still shows the fetching text, and the NotEqual
                // check fails if it never changed.
                for (var attempt = 0; attempt < 100 && license.Status == ResourceProvider.GetString_Licensing_FetchingData(); attempt++)
                {
                    Thread.Sleep(50);
                }

                Assert.Equal(KeyStatus.Invalid, license.KeyStatus);
                Assert.NotEqual(ResourceProvider.GetString_Licensing_FetchingData(), license.Status);
                license.LicenseSettingsActivator.Execute(null);
                // The link goes to the profile's Licensing node, not to the member server's.
                Assert.Same(console.Node("Profiles", "Sales", "Licensing"), console.SnapIn.SelectedNode);
            }
        }

        [Fact]
        public void AReportTimeFrameIsValidOnlyFromItsStartToALaterEnd()
        {
            // The default time frame is valid. A start one day after the end is invalid, and
            // DateTime.MinValue as the start is also rejected, so the start has a lower bound
            // besides the ordering rule.
            var timeFrame = new ReportGeneratingTimeFrameViewModel(new CurrentTimeProvider());
            Assert.True(timeFrame.IsValid);

            timeFrame.FromDate = timeFrame.ToDate.AddDays(1);
            Assert.False(timeFrame.IsValid);

            timeFrame.FromDate = DateTime.MinValue;
            Assert.False(timeFrame.IsValid);
        }
    }
}
