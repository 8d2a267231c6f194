/*
 * Drives the antivirus pages of a server's protection node through a RunningConsole against
 * simulated SecurityServer instances, and checks what each page shows and stores. Most tests start
 * a server, open the console on it, pick a page view model out of the node, edit it and call
 * Apply. They then read the server's subsets back to check the stored values. Background and
 * on-demand scans are run against the simulated stores to check the progress and toggle states.
 * Page, Apply, Eventually and Store are shared helpers; Eventually polls because the console
 * loads, saves and scans asynchronously.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.ClientHolder.Helpers;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.Antivirus;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Resources.Strings;
using SecurityForExchange.Servers;
using Ui.Mmc.Implementation.Dialogs.OnDemandMailboxScanning;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;
using Ui.Mmc.Implementation.Nodes.Updater.ViewModel;
using Ui.Mmc.Implementation.ViewModel.Features;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class AntivirusTests
    {
        /// <summary>
        /// Expected texts come from this same provider with the invariant culture, so the string
        /// assertions do not depend on the culture of the machine running the tests.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.InvariantCulture);

        /// <summary>
        /// The node's Tag is cast to an object array holding the node's pages. Single throws when
        /// no page or more than one page of type T is present, so a missing or duplicated page
        /// fails the test right here.
        /// </summary>
        private static T Page<T>(ResultPaneNode node)
        {
            return ((object[])node.Tag).OfType<T>().Single();
        }

        /// <summary>
        /// Opens the protection node under the named server, using its localized caption as the
        /// path step.
        /// </summary>
        private static ResultPaneNode ShowProtection(RunningConsole console, string server)
        {
            return console.Show(server, ResourceProvider.GetString_Nodes_ServerProtection());
        }

        /// <summary>
        /// Polls the condition every 20 ms and fails the test once 20 seconds have passed. The
        /// condition is checked before any sleep, so a condition that already holds returns at
        /// once.
        /// </summary>
        private static void Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The deadline is only checked after a false result, so a condition that turns
                // true right at the deadline still passes.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "the state was not reached");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Saves the node and then waits until every load that started meanwhile has finished, so
        /// the assertions that follow read settled state rather than a half-finished reload. If no
        /// load starts at all, the counter stays at zero and the wait returns at once.
        /// </summary>
        private static void Apply(ResultPaneNode node)
        {
            // Counts the loads in flight. Interlocked is used because the load events may be
            // raised on threads other than the test thread.
            var loading = 0;
            Action started = () => Interlocked.Increment(ref loading);
            Action completed = () => Interlocked.Decrement(ref loading);
            // A failed load is counted as finished; otherwise the counter would stay above zero
            // and Eventually would fail only after 20 seconds.
            Action<Exception> failed = _ => completed();
            // The handlers are attached before saving so that a load started by the save itself is
            // counted.
            node.LoadCommand.OperationStarted += started;
            node.LoadCommand.OperationCompleted += completed;
            node.LoadCommand.OperationFailed += failed;
            RunningConsole.Await(node.SaveCommand, node.Apply);
            Eventually(() => loading == 0);
            // Detaching keeps later Apply calls on the same node, such as in the schedule loop,
            // from also updating this call's counter.
            node.LoadCommand.OperationStarted -= started;
            node.LoadCommand.OperationCompleted -= completed;
            node.LoadCommand.OperationFailed -= failed;
        }

        /// <summary>
        /// Finds the store with exactly this name among the server's stores; it throws if there is
        /// none or more than one.
        /// </summary>
        private static IExchangeStore Store(SecurityServer server, string name)
        {
            return server.GetSubset<IStoragesSubset>().Stores.Single(store => store.StoreName == name);
        }

        [Fact]
        public void MailboxAntivirusTurnedOffWithTheInfectedActionAndABackupCopyIsSavedOnApply()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var settings = Page<MailboxAntivirusProtectionViewModel>(node).MailboxAntivirusProtectionCommonSettingsViewModel;
                // Protection starts out on, so the false value asserted after Apply can only come
                // from the page.
                Assert.True(settings.VirusProtectionTurnedOn);

                settings.VirusProtectionTurnedOn = false;
                // The two rules are told apart by their action type. The AntivirusAction rule is
                // stored as the infected action and the AntivirusRestrictedAction rule as the
                // protected action, as the asserts below show.
                settings.Rules.OfType<MailboxObjectProcessingRuleViewModel<AntivirusAction>>().Single().SelectedAction.Value = AntivirusAction.Replace;
                settings.Rules.OfType<MailboxObjectProcessingRuleViewModel<AntivirusRestrictedAction>>().Single().SelectedAction.Value = AntivirusRestrictedAction.Skip;
                settings.CopySavingRequired = true;
                Apply(node);

                // The page's on/off switch is stored as the Enabled flag of the VSAPI scanning
                // settings.
                Assert.False(server.GetSubset<IVsapiScanningSettings2>().Enabled);
                var actions = server.GetSubset<IMailboxAntivirusActionSettings>();
                Assert.Equal(AntivirusAction.Replace, actions.Infected);
                Assert.Equal(AntivirusRestrictedAction.Skip, actions.Protected);
                Assert.True(actions.SaveOriginalCopyToBackup);
            }
        }

        [Fact]
        public void BackgroundScanOfTheChosenStoresWithScheduleAndLimitsStartsShowsItsProgressAndStops()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // DB1 holds two mailboxes, DB2 one mailbox and Public two folders. Only DB1 and
                // Public are chosen below, so the expected totals are 2 mailboxes (alice, bob) and
                // 2 folders (Marketing, Sales); carol in DB2 is not counted.
                server.AddExchangeStore(ExchangeStoreType.Local, "DB1", "alice", "bob");
                server.AddExchangeStore(ExchangeStoreType.Local, "DB2", "carol");
                server.AddExchangeStore(ExchangeStoreType.Public, "Public", @"\Marketing", @"\Sales");
                server.InfectedObjects.Add("bob");
                // A 2-second step keeps the scan running long enough to see it in progress and
                // stop it before it reaches the public folders.
                server.ScanStepDuration = TimeSpan.FromSeconds(2);
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var mailbox = Page<MailboxAntivirusProtectionViewModel>(node);
                var storages = mailbox.StoragesForBackgroundScanningSelectionViewModel;
                var scanning = mailbox.MailboxBackgroundScanningViewModel;

                // Store items are captioned as server name, backslash, store name.
                storages.PrivateStorages.Items.Single(item => item.LocalizedCaption == @"mail1\DB1").IsChecked = true;
                // Setting the group check box checks every public store.
                storages.PublicStorages.GroupCheckState = true;
                // The page's DaysOfWeek schedule is stored as SelectedDays, as asserted after
                // Apply.
                scanning.Schedule.Model.ScheduleType = ScheduleTypes.DaysOfWeek;
                scanning.LimitScannedMessagesAge = true;
                scanning.MaximumScannedMessagesAge.Value = 7;
                scanning.StopScanningInTimelyFashion = true;
                // The stop interval is stored as the VSAPI StoppingInterval, and the switch above
                // as EnableStopping.
                scanning.ScanningStoppingInterval.Value = 2;
                Apply(node);

                var states = server.GetSubset<IGlobalExchangeStoreStates2>();
                Assert.True(GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(states, Store(server, "DB1")));
                Assert.False(GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(states, Store(server, "DB2")));
                Assert.True(GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(states, Store(server, "Public")));
                Assert.Equal(BackgroundScanningScheduleType.SelectedDays, server.GetSubset<IVsapiBackgroundScanningScheduleSettings>().Type);
                var ageLimit = server.GetSubset<IVsapiBackgroundScanningLowerAgeLimitSettings>();
                Assert.True(ageLimit.Enabled);
                Assert.Equal(7, ageLimit.DayCount);
                var vsapi = server.GetSubset<IVsapiScanningSettings2>();
                Assert.True(vsapi.EnableStopping);
                Assert.Equal(2, vsapi.StoppingInterval);

                var toggler = scanning.ScanningToggler;
                var progress = scanning.MailboxScanningProgressViewModel;
                toggler.ToggleScanningCommand.Execute(null);
                // Waiting for exactly one scanned mailbox catches the scan midway. With 2-second
                // steps, the second mailbox has not yet finished.
                Eventually(() => toggler.IsTaskRunning && progress.IsInMailboxesScanInProgressState && progress.ScanningInformation.ScannedMailboxesCount == 1);
                // While the task runs, the toggle command is labelled as a stop command.
                Assert.Equal(ResourceProvider.GetString_AvSettings_BgStopNow(), toggler.ToggleScanningCommandName);
                Assert.Equal(ResourceProvider.GetString_AvSettings_BgScanIsInProcess(), toggler.Status);
                Assert.Equal(2, progress.ScanningInformation.TotalMailboxesCount);
                Assert.Equal(2, progress.ScanningInformation.TotalPublicFoldersCount);

                // Executing the same command again while the scan runs stops it.
                toggler.ToggleScanningCommand.Execute(null);
                Eventually(() => !toggler.IsTaskRunning && progress.IsInInterruptedState);
                Assert.Equal(ResourceProvider.GetString_AvSettings_BgStartNow(), toggler.ToggleScanningCommandName);
                // The stop came before any public folder was scanned, and the progress shows the
                // interrupted state.
                Assert.Equal(0, progress.ScanningInformation.ScannedPublicFoldersCount);
            }
        }

        [Fact]
        public void OnDemandScanOptionsAreSavedAndTheScanIsRefusedWhileUnsavedThenRunsOnTheChosenObjects()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // Short steps let the full scan finish quickly.
                server.ScanStepDuration = TimeSpan.FromMilliseconds(10);
                // Marking \Sales as infected gives the one public-folder threat expected at the
                // end.
                server.InfectedObjects.Add(@"\Sales");
                var creator = new SubsetObjectCreator();
                var chosen = server.GetSubset<IOnDemandMailboxScanningSubset>();
                foreach (var userName in new[] { "bob@example.com", "alice@example.com" })
                {
                    var mailboxObject = creator.CreateObject<IOnDemandMailboxScanningObject>();
                    mailboxObject.IsMailbox = true;
                    mailboxObject.UserName = userName;
                    chosen.ObjectsToScan.Add(mailboxObject);
                }
                foreach (var path in new[] { @"\Sales", @"\Sales\Europe" })
                {
                    var folder = creator.CreateObject<IOnDemandMailboxScanningObject>();
                    folder.PublicFolderPath = path;
                    chosen.ObjectsToScan.Add(folder);
                }
                // The chosen objects are written on the server before the console starts, so the
                // page loads them on first display.
                server.SetSubset(chosen);
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var onDemand = Page<MailboxAntivirusProtectionViewModel>(node).MailboxOnDemandScanningViewModel;
                // The asserted text lists both mailboxes in their stored order, and only \Sales of
                // the two folder paths.
                Assert.Equal(@"bob@example.com, alice@example.com, \Sales", onDemand.ObjectsToScan);

                onDemand.DoScanMessageBody = true;
                onDemand.DoScanOnlyRecentMessages = true;
                onDemand.MessageAgeLimitInDays.Value = 5;
                // These option changes are not saved yet, so the toggle shows one warning box and
                // starts nothing. The task state stays None.
                onDemand.ScanningToggler.ToggleScanningCommand.Execute(null);
                var warning = console.MessageBoxes.Single();
                Assert.Equal(MessageBoxIcon.Warning, warning.Icon);
                Assert.Equal(ResourceProvider.GetString_OnDemandMailBoxScan_RequiredSettingsSaving(), warning.Text);
                Assert.Equal(Enterprise.Scheduling.ExecutionState.None, server.GetTaskState("MailboxOnDemandScan").ExecutionState);

                // After saving, the options read back from the server match the page.
                Apply(node);
                var saved = server.GetSubset<IOnDemandMailboxScanningSubset>();
                Assert.True(saved.DoScanMessageBody && saved.DoScanOnlyRecentMessages);
                Assert.Equal(5, saved.MessageAgeLimitInDays);

                var progress = onDemand.MailboxScanningProgressViewModel;
                // With nothing left unsaved, the same command now starts the scan.
                onDemand.ScanningToggler.ToggleScanningCommand.Execute(null);
                Eventually(() => progress.IsInCompletedState && !onDemand.ScanningToggler.IsTaskRunning);
                // Still only the earlier warning, so the saved run raised no new message box.
                Assert.Single(console.MessageBoxes);
                var information = progress.ScanningInformation;
                // Expected in order: 2 of 2 mailboxes scanned, 2 of 2 folders scanned, no mailbox
                // threat and one folder threat, from the infected \Sales.
                Assert.Equal(new[] { 2, 2, 2, 2, 0, 1 }, new[] { information.ScannedMailboxesCount, information.TotalMailboxesCount, information.ScannedPublicFoldersCount, information.TotalPublicFoldersCount, information.ThreatInMailboxesCount, information.ThreatInPublicFoldersCount });
            }
        }

        [Fact]
        public void TransportAntivirusActionAndPrefixesAreSavedAndTheDefaultPrefixFollowsTheAction()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("hub1");
                console.Start("hub1");
                var node = ShowProtection(console, "hub1");
                var transport = Page<TransportAntivirusProtectionViewModel>(node);
                var rule = transport.Rules.Cast<TransportAntivirusRuleForInfectedViewModel>().Single();

                transport.VirusProtectionTurnedOn = false;
                rule.AntivirusAction = AntivirusAction.Replace;
                // Switching the action to Replace sets both the internal and the external prefix
                // to the clean-subject default.
                Assert.Equal(ResourceProvider.GetString_Antivirus_Infected_CleanSubjectPrefix(), rule.SubjectPrefix);
                Assert.Equal(ResourceProvider.GetString_Antivirus_Infected_CleanSubjectPrefix(), rule.ExternalSubjectPrefix);
                rule.DoAddSubjectPrefix = true;
                // A custom prefix typed by the user is kept when the action changes afterwards, as
                // the stored value below shows.
                rule.SubjectPrefix = "[Cleaned]";
                rule.AntivirusAction = AntivirusAction.Quarantine;
                // Under Quarantine the add-prefix option is disabled on the page, yet its checked
                // value is still stored, as asserted after Apply.
                Assert.False(rule.IsAddSubjectPrefixEnabled);
                Apply(node);

                Assert.False(server.GetSubset<ITransportAntivirusGeneralSettings>().ProtectionEnabled);
                Assert.Equal(AntivirusAction.Quarantine, server.GetSubset<ITransportAntivirusActionSettings2>().Infected);
                var prefixes = server.GetSubset<ITransportAntivirusActionSubjectPrefixSubset2>();
                Assert.True(prefixes.Infected.AddSubjectPrefix);
                Assert.Equal("[Cleaned]", prefixes.Infected.SubjectPrefix);
                // The external prefix was never switched on, and it keeps the default set when the
                // action was Replace.
                Assert.False(prefixes.InfectedForExternal.AddSubjectPrefix);
                Assert.Equal(ResourceProvider.GetString_Antivirus_Infected_CleanSubjectPrefix(), prefixes.InfectedForExternal.SubjectPrefix);
            }
        }

        [Fact]
        public void GeneralAntivirusArchivesDepthExcludedMasksAndAddressesAreSavedAndADuplicateMaskIsRefused()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var general = Page<AntivirusGeneralSettingsViewModel>(node);

                // Turning archive scanning off on the page is stored as ExcludeArchives true.
                general.ScanArchives = false;
                general.UseMaximumDepth = true;
                general.MaximumDepth.Value = 3;
                var masks = general.ExcludedFileMasks;
                ((IRawValueHolder)masks.AddingItem).RawValue = "*.iso";
                masks.AddCommand.Execute(null);
                ((IRawValueHolder)masks.AddingItem).RawValue = "*.ISO";
                masks.AddCommand.Execute(null);
                Assert.Single(masks.Items);
                // The surrounding space and tab are trimmed before storing, so only the bare
                // address is saved.
                general.ExcludedEmailAddresses.AddingItem.Model.RawExclusionValue = " boss@example.com\t";
                general.ExcludedEmailAddresses.AddCommand.Execute(null);
                var sales = DirectoryObjects.Add("Sales", "sales@example.com", true);
                // Answers the directory picker dialog by selecting the Sales object and confirming
                // with OK, so the pick command adds it to the exclusions.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    ((AdUserPickRequest)dialog).Picked.Add(sales);
                    return DialogResult.OK;
                };
                general.ExcludedEmailAddresses.PickAdObjectCommand.Execute(null);
                Apply(node);

                var exclusions = server.GetSubset<IAntivirusExclusionSettings3>();
                Assert.True(exclusions.ExcludeArchives);
                Assert.True(exclusions.UseMaximumDepth);
                Assert.Equal(3, exclusions.MaximumDepth);
                Assert.Equal(new[] { "*.iso" }, exclusions.ExcludedFileMasks.List.Select(mask => mask.Item));
                // The typed address is stored as an entry not verified in the directory.
                Assert.Equal(new[] { "boss@example.com" }, exclusions.ExcludedEmailAddresses.List.Where(item => !item.IsAdVerified()).Select(item => item.RawExclusionValue));
                // The picked Sales entry is stored as directory-verified and as a container.
                Assert.True(exclusions.ExcludedEmailAddresses.List.Single(item => item.IsAdVerified()).IsContainer);
            }
        }

        [Fact]
        public void TheCheckAllBoxOfAStoreListFollowsItsStoresAndChecksThemAll()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                server.AddExchangeStore(ExchangeStoreType.Local, "DB1", "alice");
                server.AddExchangeStore(ExchangeStoreType.Local, "DB2", "bob");
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var stores = Page<MailboxAntivirusProtectionViewModel>(node).StoragesForBackgroundScanningSelectionViewModel.PrivateStorages;
                // No store is checked at first. The public list has no stores, so its check-all
                // box is disabled.
                Assert.False(stores.GroupCheckState);
                Assert.False(Page<MailboxAntivirusProtectionViewModel>(node).StoragesForBackgroundScanningSelectionViewModel.PublicStorages.GroupCheckEnabled);

                stores.Items[0].IsChecked = true;
                // One of two stores checked gives the indeterminate state, null, and makes the box
                // three-state.
                Assert.Null(stores.GroupCheckState);
                Assert.True(stores.GroupCheckIsThreeState);
                stores.Items[1].IsChecked = true;
                // Checking the last store turns the box fully on.
                Assert.True(stores.GroupCheckState);

                // Setting the box clears every store, and setting it back checks all of them,
                // which Apply then stores for both databases.
                stores.GroupCheckState = false;
                Assert.All(stores.Items, item => Assert.False(item.IsChecked));
                stores.GroupCheckState = true;
                Apply(node);
                var states = server.GetSubset<IGlobalExchangeStoreStates2>();
                Assert.True(GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(states, Store(server, "DB1")));
                Assert.True(GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(states, Store(server, "DB2")));
            }
        }

        [Fact]
        public void TheScheduleShowsEachStoredScheduleTypeAndStoresEachChosenOne()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var scanning = Page<MailboxAntivirusProtectionViewModel>(node).MailboxBackgroundScanningViewModel;
                // Each pair maps a stored schedule type to the schedule type the page shows for
                // it.
                var pairs = new[]
                {
                    Tuple.Create(BackgroundScanningScheduleType.EveryDay, ScheduleTypes.EveryDay),
                    Tuple.Create(BackgroundScanningScheduleType.SelectedDays, ScheduleTypes.DaysOfWeek),
                    Tuple.Create(BackgroundScanningScheduleType.Monthly, ScheduleTypes.Monthly),
                    Tuple.Create(BackgroundScanningScheduleType.Manually, ScheduleTypes.Manually)
                };
                // Server to page: each stored type is written, then the node is reloaded and the
                // page is checked.
                foreach (var pair in pairs)
                {
                    var schedule = server.GetSubset<IVsapiBackgroundScanningScheduleSettings>();
                    schedule.Type = pair.Item1;
                    server.SetSubset(schedule);
                    RunningConsole.Await(node.LoadCommand, node.Refresh);
                    Assert.Equal(pair.Item2, scanning.Schedule.Model.ScheduleType);
                }
                // Page to server: each page type is applied and the stored type is checked.
                foreach (var pair in pairs)
                {
                    scanning.Schedule.Model.ScheduleType = pair.Item2;
                    Apply(node);
                    Assert.Equal(pair.Item1, server.GetSubset<IVsapiBackgroundScanningScheduleSettings>().Type);
                }
                // With the schedule left at Manually after the loop, reading the weekly schedule
                // throws NotSupportedException.
                Assert.Throws<NotSupportedException>(() => scanning.Schedule.Model.WeeklySchedule);
            }
        }

        [Fact]
        public void TheOnDemandScanButtonIsOffWithAHintUntilObjectsAreChosenAndFollowsTheTaskState()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // Long steps keep the task running while its state is checked.
                server.ScanStepDuration = TimeSpan.FromSeconds(2);
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var toggler = Page<MailboxAntivirusProtectionViewModel>(node).MailboxOnDemandScanningViewModel.ScanningToggler;
                // The status shows up once the page has loaded. With no objects chosen, the button
                // is disabled and the status asks the user to choose objects.
                Eventually(() => toggler.StatusVisible);
                Assert.False(toggler.IsEnabled);
                Assert.Equal(ResourceProvider.GetString_OnDemandMailBoxScan_ChooseObjectsForScanning(), toggler.Status);

                var chosen = server.GetSubset<IOnDemandMailboxScanningSubset>();
                var mailboxObject = new SubsetObjectCreator().CreateObject<IOnDemandMailboxScanningObject>();
                mailboxObject.IsMailbox = true;
                mailboxObject.UserName = "alice@example.com";
                chosen.ObjectsToScan.Add(mailboxObject);
                server.SetSubset(chosen);
                // Reloading lets the page see the object added on the server, which enables the
                // button.
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Assert.True(toggler.IsEnabled);

                // The task is started on the server, not through the button, and the toggler still
                // follows its state.
                server.StartTask("MailboxOnDemandScan");
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Eventually(() => toggler.IsTaskRunning);
                Assert.Equal(ResourceProvider.GetString_AvSettings_BgStopNow(), toggler.ToggleScanningCommandName);
                Assert.True(toggler.StatusVisible);
                // Aborting the task hides the status and puts the start label back.
                server.AbortTask("MailboxOnDemandScan");
                Eventually(() => !toggler.IsTaskRunning);
                Assert.False(toggler.StatusVisible);
                Assert.Equal(ResourceProvider.GetString_AvSettings_BgStartNow(), toggler.ToggleScanningCommandName);
            }
        }

        [Fact]
        public void ThePagesFollowTheServersComponentsAndTheMailboxPageItsDatabaseAvailabilityGroup()
        {
            using (var console = new RunningConsole())
            {
                // The names passed after the server name are the server's components, and the page
                // reports them as available.
                var mailbox = console.StartServer("mail1", "Antivirus", "AntivirusEws");
                var clustering = mailbox.GetSubset<IMailboxClusteringModeSubset>();
                // Marking mail1 as a DAG member gives its mailbox page the DAG pane title, while
                // hub1 keeps the plain mailbox title.
                clustering.IsDagGroupMember = true;
                mailbox.SetSubset(clustering);
                console.StartServer("hub1", "Antivirus", "AntivirusTransport");
                console.Start("mail1", "hub1");

                var mailboxNode = ShowProtection(console, "mail1");
                Assert.Equal(new[] { "Antivirus", "AntivirusEws" }, Page<FeaturesViewModel>(mailboxNode).ComponentsAvailable);
                // The transport page is hidden on mail1 and visible on hub1, which has the
                // transport antivirus component.
                Assert.False(Page<TransportAntivirusProtectionViewModel>(mailboxNode).IsVisible);
                Assert.Equal(ResourceProvider.GetString_Protection_DagAntivirusPane(), Page<MailboxAntivirusProtectionViewModel>(mailboxNode).Title);
                var hubNode = ShowProtection(console, "hub1");
                Assert.True(Page<TransportAntivirusProtectionViewModel>(hubNode).IsVisible);
                Assert.Equal(ResourceProvider.GetString_Protection_MailboxAntivirusPane(), Page<MailboxAntivirusProtectionViewModel>(hubNode).Title);
            }
        }

        [Fact]
        public void TheReplacementTextOfDeletedAttachmentsIsShownAndKeptUnlessChanged()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var replacement = server.GetSubset<IAntivirusReplacementFileContentSubset>();
                replacement.Content = "Removed: %FILENAME%";
                server.SetSubset(replacement);
                console.Start("mail1");
                var node = ShowProtection(console, "mail1");
                var general = Page<AntivirusGeneralSettingsViewModel>(node);
                Assert.Equal("Removed: %FILENAME%", general.AntivirusReplacementFileContentSubset.Content);

                // An unrelated setting is changed so that the save really writes the page, and the
                // replacement text must come back unchanged.
                general.ScanArchives = false;
                Apply(node);
                Assert.Equal("Removed: %FILENAME%", server.GetSubset<IAntivirusReplacementFileContentSubset>().Content);
            }
        }

        [Fact]
        public void MailboxesPickedForTheOnDemandScanAreAddedOnceAndTheChosenObjectsListed()
        {
            // Drives the on-demand items view model directly, without a console. The picker
            // answers each time with bob and then alice.
            var creator = new SubsetObjectCreator();
            var alice = DirectoryObjects.Add("Alice", "alice@example.com", false);
            var bob = DirectoryObjects.Add("Bob", "bob@example.com", false);
            var chosen = creator.CreateObject<IOnDemandMailboxScanningObject>();
            chosen.IsMailbox = true;
            chosen.UserName = "alice@example.com";
            var picker = new DialogAdObjectPicker(dialog =>
            {
                ((AdUserPickRequest)dialog).Picked.Add(bob);
                ((AdUserPickRequest)dialog).Picked.Add(alice);
                return DialogResult.OK;
            });

            // The list starts with alice already chosen.
            using (var items = new OnDemandScanningItemsViewModel(new[] { chosen }, picker, creator, null))
            {
                // Picking twice still yields two items. Alice was already present, and bob is
                // added only once, after her.
                items.AddMailBoxCommand.Execute(null);
                items.AddMailBoxCommand.Execute(null);

                Assert.Equal(new[] { "alice@example.com", "bob@example.com" }, items.Items.Select(item => item.Value));
                Assert.All(items.Items, item => Assert.Equal(OnDemandScanningItemType.UserMailbox, item.Type));
                // The delete command takes an array of items; removing alice leaves bob alone.
                items.DeleteItemCommand.Execute(new[] { items.Items[0] });
                Assert.Equal("bob@example.com", items.Items.Single().ScanningItem.UserName);
            }
        }

        [Fact]
        public void TheProtectionNodeOfAProfileMemberIsLocked()
        {
            SecurityServer member;
            // LicensingTests provides the console together with the server that the Sales profile
            // will manage.
            using (var console = LicensingTests.StartConsole(out member))
            {
                console.StartServer("mail2");
                LicensingTests.ManageByProfile(member, console.AddProfile("Sales", "mail1").Name);
                console.AddProfile("Empty");
                console.Start("mail1", "mail2");

                ShowProtection(console, "mail1");
                ShowProtection(console, "mail2");
                // mail1, listed in the Sales profile, shows the locked protection icon, while
                // mail2 shows the normal one.
                Assert.Equal(MmcIcons.ServerProtectionLocked, console.Node("mail1", ResourceProvider.GetString_Nodes_ServerProtection()).ImageIndex);
                Assert.Equal(MmcIcons.ServerProtection, console.Node("mail2", ResourceProvider.GetString_Nodes_ServerProtection()).ImageIndex);

                var profileNode = console.Show("Profiles", "Sales", ResourceProvider.GetString_Nodes_ServerProtection());
                Assert.Equal(ProfileCentralizationState.ProfileServer, Page<ProfileCentralizationViewModel>(profileNode).ProfileEnvironment.State);
                // Turning protection off on the profile's node is stored in the domain
                // configuration, while the member server's own setting stays on.
                Page<MailboxAntivirusProtectionViewModel>(profileNode).MailboxAntivirusProtectionCommonSettingsViewModel.VirusProtectionTurnedOn = false;
                Apply(profileNode);
                Assert.False(console.Domain.Load<IVsapiScanningSettings2>().Enabled);
                Assert.True(member.GetSubset<IVsapiScanningSettings2>().Enabled);
                // The profile's Updates node shows the antivirus update settings, and its bases
                // update node has settings loaded.
                Assert.True(((UpdatesPaneViewModel)console.Show("Profiles", "Sales", "Updates").PaneViewModel).AntivirusUpdateSettingsVisible);
                Assert.NotNull(((AntivirusUpdaterViewModel)console.Show("Profiles", "Sales", "Updates", "Antivirus bases update").PaneViewModel).Settings);
                // Opening the protection node of a profile with no servers raises no message box.
                console.Show("Profiles", "Empty", ResourceProvider.GetString_Nodes_ServerProtection());
                Assert.Empty(console.MessageBoxes);
            }
        }
    }
}
