/*
 * These tests drive the antispam, bulk-message and attachment-filtering pages of the management
 * console against servers started in-process by RunningConsole. They change view-model properties
 * as a user would, save through the result node, and then read the stored subsets straight from
 * the SecurityServer to check what was written. Some tests also change a subset on the server and
 * refresh the node to check that the page reads it back. Dialogs are answered by lambdas placed in
 * console.SnapIn.DialogAnswerer, and changes that reach the page in the background are awaited
 * with Eventually. The last few tests build view models, validators or qualifiers directly,
 * without a console.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Localizing;
using Enterprise.Configuration;
using Enterprise.Configuration.FormatRecognizer;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.Antivirus;
using Configuration.SecurityForExchange.Ksn;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Enterprise.Ui.Mmc;
using Resources.Strings;
using SecurityForExchange.Servers;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel;
using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;
using Ui.Mmc.Implementation.Nodes.Protection.Model;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class AntispamTests
    {
        /// <summary>
        /// Shared by the tests that construct view models themselves; it resolves string resources
        /// under the invariant culture.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.InvariantCulture);

        /// <summary>
        /// Opens the "Server protection" node of the given server. Its Tag holds an object array
        /// with every view model of that page, and Single requires exactly one antispam view model
        /// among them. The node is handed back so callers can save or refresh it.
        /// </summary>
        private static AntispamProtectionViewModel ShowAntispam(RunningConsole console, string server, out ResultPaneNode node)
        {
            node = console.Show(server, "Server protection");
            return ((object[])node.Tag).OfType<AntispamProtectionViewModel>().Single();
        }

        /// <summary>
        /// Starts the server "mail1" first and then the console for it, the same order the other
        /// tests keep when they do these steps by hand.
        /// </summary>
        private static AntispamProtectionViewModel StartAntispam(RunningConsole console, out SecurityServer server, out ResultPaneNode node)
        {
            server = console.StartServer("mail1");
            console.Start("mail1");
            return ShowAntispam(console, "mail1", out node);
        }

        /// <summary>
        /// SpinUntil polls the condition until it returns true or 20 seconds pass. On timeout it
        /// returns false, so the assertion fails with the given message instead of the test
        /// hanging.
        /// </summary>
        private static void Eventually(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(20)), "the change did not come");
        }

        /// <summary>
        /// Installs an answerer that stays in place until it is replaced, so every later dialog
        /// goes through it. For an editing dialog of T it runs the answer on the edited view model.
        /// OK is pressed only if the answer returns true and the OK command can execute at that
        /// moment; in every other case Cancel is pressed.
        /// </summary>
        private static void AnswerDialogs<T>(RunningConsole console, Func<T, bool> answer) where T : ViewModelBase
        {
            console.SnapIn.DialogAnswerer = dialog =>
            {
                var editing = dialog as EditingViewModel<T>;
                if (editing != null)
                {
                    if (answer(editing.Edited) && editing.Dialog.OkCommand.CanExecute(null))
                    {
                        editing.Dialog.OkCommand.Execute(null);
                    }
                    else
                    {
                        editing.Dialog.CancelCommand.Execute(null);
                    }
                }
                // The returned result is OK even when Cancel was pressed; the dialog's outcome
                // comes from the command that was executed, not from this value.
                return DialogResult.OK;
            };
        }

        /// <summary>
        /// Answers every dialog as an input request carrying the path. The cast throws if any other
        /// kind of dialog appears while this answerer is installed.
        /// </summary>
        private static void AnswerFilePath(RunningConsole console, string filePath)
        {
            console.SnapIn.DialogAnswerer = dialog =>
            {
                ((InputRequest)dialog).Value = filePath;
                return DialogResult.OK;
            };
        }

        /// <summary>
        /// Reads the stored subset from the server directly, bypassing the page, and copies it into
        /// an array so later changes do not alter the snapshot.
        /// </summary>
        private static IAntispamBlacklistItem[] Blacklist(SecurityServer server)
        {
            return server.GetSubset<IAntispamBlacklistSettings2>().Items.ToArray();
        }

        /// <summary>
        /// Adds an entry with a fresh random Id on the server side, outside the console. The page
        /// only shows it after a refresh, or when the entry is added before the console starts.
        /// </summary>
        private static void AddToBlacklist(SecurityServer server, string value)
        {
            var item = new SubsetObjectCreator().CreateObject<IAntispamBlacklistItem>();
            item.Id = Guid.NewGuid().ToString();
            item.ItemValue = value;
            ((Common.Configuration.BigListStorage.IBigListSubsetModifier<IAntispamBlacklistItem>)server).AddItems(new[] { item });
        }

        private static IAntispamWhitelistItem[] Whitelist(SecurityServer server)
        {
            return server.GetSubset<IAntispamWhitelistSettings2>().Items.ToArray();
        }

        [Fact]
        public void AntispamSettingsLevelChecksAndDnsAreSavedAndReadBack()
        {
            using (var console = new RunningConsole())
            {
                SecurityServer server;
                ResultPaneNode node;
                var antispam = StartAntispam(console, out server, out node);
                // The page starts at severity 2 before anything is changed.
                Assert.Equal(2, antispam.Severity);

                // Severity 4 on the page is stored as FiltrationSeverity.Maximum, as the assertion
                // after saving shows.
                antispam.Severity = 4;
                antispam.OutboundMailProtectionEnabled = true;
                antispam.ConsiderTooLongSubject = true;
                antispam.TreatKoreanAsSpam = true;
                antispam.UseSpf = true;
                antispam.DnsTimeout.Value = 25;
                antispam.MaxScanTime.Value = 30;
                antispam.AntiphishingProtectionEnabled = false;
                // The subset reads that follow depend on the save having finished inside Await.
                RunningConsole.Await(node.SaveCommand, node.Apply);

                var general = server.GetSubset<IAntispamGeneralSettings>();
                var advanced = server.GetSubset<IAntispamAdvancedSettings2>();
                Assert.Equal(FiltrationSeverity.Maximum, general.Severity);
                Assert.True(general.OutboundMailProtectionEnabled);
                Assert.True(advanced.ConsiderTooLongSubject && advanced.TreatKoreanAsSpam && advanced.UseSpf);
                Assert.Equal(25, advanced.DnsTimeout);
                // MaxScanTime is not kept in the advanced subset; it is stored as TimeoutInSeconds
                // of the performance subset.
                Assert.Equal(30, server.GetSubset<IAntispamPerformanceSettings3>().TimeoutInSeconds);
                // Turning antiphishing off on the page is stored as UseWmufChecker being false.
                Assert.False(server.GetSubset<IAntiphishingSettings2>().UseWmufChecker);

                // Here the change goes the other way, from the server to the page. The page
                // updates in the background after Refresh, which is why the check polls, and
                // FiltrationSeverity.Minimum reads back as 1.
                general.Severity = FiltrationSeverity.Minimum;
                server.SetSubset(general);
                node.Refresh();
                Eventually(() => antispam.Severity == 1);
                // The DNS timeout saved earlier survives the refresh.
                Assert.Equal(25, antispam.DnsTimeout.Value);
            }
        }

        [Fact]
        public void ADnsblZoneWithAWeightIsAddedAndAMalformedOneRefused()
        {
            using (var console = new RunningConsole())
            {
                SecurityServer server;
                ResultPaneNode node;
                var antispam = StartAntispam(console, out server, out node);

                // AddingItem is the blank entry row. After AddCommand the list supplies a new one,
                // so it is read again before the second entry is typed.
                var adding = (DnsItemViewModel)antispam.CustomDNSBLList.AddingItem;
                adding.Zone.Value = "bl.example.org";
                adding.Weight.Value = 40;
                antispam.CustomDNSBLList.AddCommand.Execute(null);
                adding = (DnsItemViewModel)antispam.CustomDNSBLList.AddingItem;
                adding.Zone.Value = "not a zone!";
                // A non-null result from ValidateValue means the zone is rejected.
                Assert.NotNull(adding.Zone.ValidateValue());
                // Adding the invalid zone is attempted anyway. The assertions below show that it
                // is neither saved nor cleared from the entry row.
                antispam.CustomDNSBLList.AddCommand.Execute(null);
                RunningConsole.Await(node.SaveCommand, node.Apply);

                // Only the valid zone is stored, together with its weight of 40.
                Assert.Equal(new[] { "bl.example.org 40" }, server.GetSubset<IAntispamDnsBlacklistSettings>().List.Select(item => item.Zone + " " + item.Weight));
                Assert.Equal("not a zone!", ((DnsItemViewModel)antispam.CustomDNSBLList.AddingItem).Zone.Value);
            }
        }

        [Fact]
        public void ThePhishingActionIsSavedAndASpamActionSwitchedToDeleteAndBackRestoresPrefixAndHeader()
        {
            using (var console = new RunningConsole())
            {
                SecurityServer server;
                ResultPaneNode node;
                var antispam = StartAntispam(console, out server, out node);
                var spam = antispam.AntispamRules.Single(rule => rule.Rule.RuleLocalizedName == "Spam");
                // The header is set before the action changes, so the test can show that it is
                // remembered while the action is DeleteMessage.
                spam.Rule.AddSpamConfidenceLevelHeader.Value = true;

                // DeleteMessage clears the prefix and the header and disables the prefix option.
                spam.Action.EnumerationValue = AntispamFilterAction.DeleteMessage;
                Assert.False(spam.Rule.AddSubjectPrefix.Value || spam.Rule.AddSpamConfidenceLevelHeader.Value || spam.Rule.AddSubjectPrefixEnabled);
                // Going through Reject to Skip brings back the prefix and header values the rule
                // had before it was set to delete.
                spam.Action.EnumerationValue = AntispamFilterAction.Reject;
                spam.Action.EnumerationValue = AntispamFilterAction.Skip;
                Assert.True(spam.Rule.AddSubjectPrefix.Value && spam.Rule.AddSpamConfidenceLevelHeader.Value);
                antispam.AntiphishingRules.Single().Action.EnumerationValue = AntispamFilterAction.Reject;
                antispam.AntiphishingRules.Single().Rule.BackupMessage = true;
                RunningConsole.Await(node.SaveCommand, node.Apply);

                var phishing = server.GetSubset<IAntiphishingSettings2>().PhishingAction;
                Assert.Equal(AntispamFilterAction.Reject, phishing.Action);
                Assert.True(phishing.BackupMessage);
                // Only the action and the backup flag were changed for phishing; the prefix is
                // stored as false.
                Assert.False(phishing.AddSubjectPrefix);
                var savedSpam = server.GetSubset<IAntispamActionSettings2>().Spam;
                Assert.Equal(AntispamFilterAction.Skip, savedSpam.Action);
                Assert.True(savedSpam.AddSubjectPrefix && savedSpam.AddSpamConfidenceLevelHeader);
            }
        }

        [Fact]
        public void AntispamKsnSettingsAreSaved()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // The cloud type is set on the server before the console starts, so the page opens
                // with GlobalKsn already in place.
                var cloud = server.GetSubset<IKsnCloudSettingsSubset4>();
                cloud.KsnCloudType = KsnCloudType.GlobalKsn;
                server.SetSubset(cloud);
                console.Start("mail1");
                ResultPaneNode node;
                var ksn = ShowAntispam(console, "mail1", out node).AntispamKsnSettingsViewModel;
                // Even with GlobalKsn stored, the page reports no approval until the options below
                // are turned on.
                Assert.False(ksn.IsCloudUsageApproved);

                ksn.UseCloud = true;
                ksn.CloudTimeout.Value = 7;
                ksn.UseContentReputation = true;
                // After UseCloud and content reputation are turned on, the page reports the cloud
                // usage as approved.
                Assert.True(ksn.IsCloudUsageApproved);
                RunningConsole.Await(node.SaveCommand, node.Apply);

                var advanced = server.GetSubset<IAntispamAdvancedSettings2>();
                Assert.True(advanced.UseCloud);
                Assert.Equal(7, advanced.CloudTimeout);
                Assert.True(server.GetSubset<IContentReputationSettings>().IsContentReputationEnabled);
            }
        }

        [Fact]
        public void BlacklistEntriesAreAddedEditedAndDeletedThroughTheEditDialog()
        {
            using (var console = new RunningConsole())
            {
                SecurityServer server;
                ResultPaneNode node;
                var blacklist = StartAntispam(console, out server, out node).AntispamBlacklistViewModel;

                // Fills the add dialog with a sender address and a comment and confirms it. The
                // new row arrives in the background, so the count is polled.
                AnswerDialogs<BlacklistItemEditDialogViewModel>(console, edited =>
                {
                    edited.ItemValue = "spammer@example.com";
                    edited.Comment = "known spammer";
                    return true;
                });
                blacklist.AddCommand.Execute(null);
                Eventually(() => blacklist.Items.Count == 1);
                var added = Blacklist(server).Single();
                // The item type is stored as Email, although this dialog never set a type.
                Assert.Equal(AntispamBlacklistItemType.Email, added.ItemType);
                Assert.Equal("E-mail address", blacklist.Items.Single().AddressTypeDescription);
                // The entry records the current Windows user as its last editor.
                Assert.Equal(Environment.UserName, added.ModifiedByUser);

                // The dialog view model can only be reached inside the answer, so the validation
                // result is captured there. A value already in the list must fail validation.
                var duplicateRefused = false;
                AnswerDialogs<BlacklistItemEditDialogViewModel>(console, edited =>
                {
                    edited.ItemValue = "spammer@example.com";
                    duplicateRefused = !edited.IsValidationSucceeded;
                    return true;
                });
                blacklist.AddCommand.Execute(null);
                Assert.True(duplicateRefused);

                // EditCommand works on the selected row, so a row is selected first.
                blacklist.SelectedItem = blacklist.Items.Single();
                AnswerDialogs<BlacklistItemEditDialogViewModel>(console, edited =>
                {
                    edited.Comment = "still spamming";
                    return true;
                });
                blacklist.EditCommand.Execute(null);
                Eventually(() => Blacklist(server).Single().Comment == "still spamming");
                // Editing updates the existing entry in place: the stored Id stays the same.
                Assert.Equal(added.Id, Blacklist(server).Single().Id);

                AnswerDialogs<BlacklistItemEditDialogViewModel>(console, edited =>
                {
                    // With the IP type chosen, a subnet in CIDR form is accepted as a second
                    // entry.
                    edited.UseIPType = true;
                    edited.ItemValue = "10.0.0.0/8";
                    return true;
                });
                blacklist.AddCommand.Execute(null);
                Eventually(() => blacklist.Items.Count == 2);

                // The delete confirmation goes through console.Answer rather than the dialog
                // answerer, and answering Yes lets the deletion go ahead.
                console.Answer = parameters => DialogResult.Yes;
                blacklist.SelectedItem = blacklist.Items.Single(item => item.ItemValue == "spammer@example.com");
                blacklist.DeleteCommand.Execute(null);
                Eventually(() => blacklist.Items.Count == 1);
                // Only the IP entry is left once the e-mail entry is deleted.
                Assert.Equal(AntispamBlacklistItemType.Ip, Blacklist(server).Single().ItemType);

                // An entry added on the server shows up on the page only after the node is
                // refreshed.
                AddToBlacklist(server, "other@example.com");
                node.Refresh();
                Eventually(() => blacklist.Items.Count == 2);
            }
        }

        [Fact]
        public void WhitelistEntriesTakeDirectoryUsersAndReceiversThroughTheEditDialog()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                console.Start("mail1");
                // Registers a directory user that the picker dialog can return. Entries of the
                // directory type store this user's GUID.
                var user = DirectoryObjects.Add("jsmith", "jsmith@example.com", false);
                ResultPaneNode node;
                var whitelist = ShowAntispam(console, "mail1", out node).AntispamWhitelistViewModel;

                AnswerDialogs<WhitelistItemEditDialogViewModel>(console, edited =>
                {
                    edited.UseActiveDirectoryType = true;
                    // Inside the edit dialog, the answerer is swapped for one that answers the
                    // directory picker. This replaces the AnswerDialogs answerer for the rest of
                    // the test.
                    console.SnapIn.DialogAnswerer = dialog =>
                    {
                        ((AdUserPickRequest)dialog).Picked.Add(user);
                        return DialogResult.OK;
                    };
                    edited.PickAdObjectCommand.Execute(null);
                    // Waits until the picked user's name reaches the dialog, so OK is pressed only
                    // after the pick has taken effect.
                    Eventually(() => edited.ActiveDirectoryItemName != string.Empty);
                    return true;
                });
                whitelist.AddCommand.Execute(null);
                Eventually(() => whitelist.Items.Count == 1);
                // Must be installed again, because the picker answerer above replaced the previous
                // one.
                AnswerDialogs<WhitelistItemEditDialogViewModel>(console, edited =>
                {
                    edited.UseEmailType = true;
                    edited.ItemValue = "partner@example.com";
                    edited.IsMassMailExclusionOnly = true;
                    return true;
                });
                // AddReceiverCommand creates a receiver entry; the entry added through AddCommand
                // is stored as a sender.
                whitelist.AddReceiverCommand.Execute(null);
                Eventually(() => whitelist.Items.Count == 2);

                var directoryEntry = Whitelist(server).Single(item => item.ItemType == AntispamWhitelistItemType.AdUser);
                // A directory entry is stored as the user's GUID string, but the page shows the
                // account name.
                Assert.Equal(Enterprise.Common.Ui.ObjectSelectionExtensions.GetGuid(user).ToString(), directoryEntry.ItemValue);
                Assert.True(directoryEntry.IsSender);
                Assert.Equal("jsmith", whitelist.Items.Single(item => item.Model.Id == directoryEntry.Id).ItemValue);
                var receiver = Whitelist(server).Single(item => item.ItemType == AntispamWhitelistItemType.Email);
                Assert.False(receiver.IsSender);
                Assert.True(receiver.IsMassMailExclusionOnly);
            }
        }

        [Fact]
        public void ImportingATextFileSkipsDuplicatesAndReportsTheCounts()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // The stored entry exists before the console opens, so the page loads it at start;
                // the poll below waits for that load.
                AddToBlacklist(server, "known@example.com");
                console.Start("mail1");
                ResultPaneNode node;
                var blacklist = ShowAntispam(console, "mail1", out node).AntispamBlacklistViewModel;
                Eventually(() => blacklist.Items.Count == 1);

                var file = Path.Combine(console.Home, "senders.txt");
                Directory.CreateDirectory(console.Home);
                // The file has four lines: "new", "known", "other" and "new" again. "known"
                // matches the stored entry and the second "new" repeats the first, so 2 lines are
                // skipped and 2 are imported, leaving 3 entries in all.
                File.WriteAllText(file, "new@example.com\r\nknown@example.com\r\nother@example.com\r\nnew@example.com\r\n");
                AnswerFilePath(console, file);
                blacklist.ImportCommand.Execute(null);

                Eventually(() => blacklist.Items.Count == 3);
                // ToArray takes a snapshot of the message boxes, and null entries are skipped
                // before their text is compared.
                Eventually(() => console.MessageBoxes.ToArray().Any(box => box != null && box.Text == "2 duplicate entries were skipped; 2 entries were imported."));
                Assert.Equal(new[] { "known@example.com", "new@example.com", "other@example.com" }, Blacklist(server).Select(item => item.ItemValue).OrderBy(value => value));
            }
        }

        [Fact]
        public void AnExportedWhitelistIsImportedIntoAnotherServer()
        {
            using (var console = new RunningConsole())
            {
                var first = console.StartServer("mail1");
                var second = console.StartServer("mail2");
                console.Start("mail1", "mail2");
                ResultPaneNode node;
                var whitelist = ShowAntispam(console, "mail1", out node).AntispamWhitelistViewModel;
                AnswerDialogs<WhitelistItemEditDialogViewModel>(console, edited =>
                {
                    edited.UseIPType = true;
                    edited.ItemValue = "192.168.10.0/24";
                    edited.Comment = "branch office";
                    return true;
                });
                whitelist.AddCommand.Execute(null);
                Eventually(() => whitelist.Items.Count == 1);

                var file = Path.Combine(console.Home, "trusted.wlist");
                Directory.CreateDirectory(console.Home);
                // This answerer stays installed, so the same path answers both the export on mail1
                // and the import prompt on mail2.
                AnswerFilePath(console, file);
                whitelist.ExportCommand.Execute(null);
                Eventually(() => File.Exists(file));
                // The node variable now refers to mail2's page.
                var other = ShowAntispam(console, "mail2", out node).AntispamWhitelistViewModel;
                other.ImportCommand.Execute(null);
                Eventually(() => other.Items.Count == 1);

                var imported = Whitelist(second).Single();
                Assert.Equal(new[] { "192.168.10.0/24", "branch office" }, new[] { imported.ItemValue, imported.Comment });
                Assert.Equal(AntispamWhitelistItemType.IP, imported.ItemType);
                // The imported entry keeps its value, comment and type but gets its own Id.
                Assert.NotEqual(Whitelist(first).Single().Id, imported.Id);
            }
        }
    
        [Fact]
        public void BulkMessageFilteringSettingsAreSaved()
        {
            using (var console = new RunningConsole())
            {
                SecurityServer server;
                ResultPaneNode node;
                StartAntispam(console, out server, out node);
                // The bulk-message settings belong to the hub-protection view model that sits in
                // the same node's Tag as the antispam view model.
                var bulk = ((object[])node.Tag).OfType<HubProtectionViewModel>().Single().BulkMessagesFilteringSettingsViewModel;

                bulk.IsBulkMessagesFilteringEnabled = true;
                bulk.MaxCountOfMailsForLimit = 50;
                bulk.MailLimitTimeInterval = 10;
                // This single choice is stored as both DoCheckSubject and DoCheckAttachment being
                // true.
                bulk.BulkMessagesFilteringLimit = BulkMessagesFilteringEnumLimits.WithSameSubjectOrAttachment;
                bulk.BulkMessagesAction.EnumerationValue = AntivirusRestrictedAction.Delete;
                // Choosing an action fills in a non-empty explanatory comment.
                Assert.NotEqual(string.Empty, bulk.ActionComment);
                ((ScanExcludedUserViewModel)bulk.WhitelistedSenderAddresses.AddingItem).RawValue = "news@example.com";
                bulk.WhitelistedSenderAddresses.AddCommand.Execute(null);
                RunningConsole.Await(node.SaveCommand, node.Apply);

                var saved = server.GetSubset<IBulkMessagesFilteringSettings>();
                Assert.True(saved.IsProtectionEnabled && saved.DoCheckSubject && saved.DoCheckAttachment);
                // The limit is stored as at most 50 messages per 10-minute period.
                Assert.Equal(new[] { 50, 10 }, new[] { saved.MaximumMailsCount, saved.PeriodInMinutes });
                Assert.Equal(AntivirusRestrictedAction.Delete, saved.Action);
                Assert.Equal(new[] { "news@example.com" }, saved.ExcludedEmailAddresses.List.Select(address => address.RawExclusionValue));
            }
        }

        [Fact]
        public void AttachmentFilteringIsTurnedOnAndSaved()
        {
            using (var console = new RunningConsole())
            {
                SecurityServer server;
                ResultPaneNode node;
                StartAntispam(console, out server, out node);
                var attachmentFiltering = ((object[])node.Tag).OfType<HubProtectionViewModel>().Single().AttachmentFilteringSettingsViewModel;
                Assert.True(attachmentFiltering.IsVisible);
                // At the start, with nothing else changed, the remove-rule command cannot execute.
                Assert.False(attachmentFiltering.RemoveRuleCommand.CanExecute(null));

                attachmentFiltering.IsAttachmentFilteringEnabled = true;
                RunningConsole.Await(node.SaveCommand, node.Apply);

                Assert.True(server.GetSubset<IAttachmentFilteringSettings4>().IsAttachmentFilteringEnabled);
            }
        }

        [Fact]
        public void TheAttachmentFilteringTestFacadeIsHostedWhereTheConsoleSettingPointsAndDrivesTheServersPage()
        {
            using (var console = new RunningConsole())
            {
                // Binding to port 0 makes the operating system pick a free port. The listener is
                // then stopped so that the port number can be used in the facade address.
                var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                listener.Start();
                var address = "http://localhost:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + "/facade";
                listener.Stop();
                var creator = new SubsetObjectCreator();
                // Writes the facade address into the console's file configuration in console.Home
                // before StartAntispam starts the console. The facade for each server is then
                // reached at that address plus the server name.
                new FileConfigurationManager(console.Home, new Enterprise.Configuration.Storage.XmlSubsetSerializerProvider(creator), global::Configuration.SecurityForExchange.DefaultSubsets.Create(creator))
                    .Modify<global::Configuration.SecurityForExchange.ITestFacadeHostingSettings>(settings => settings.AttachmentFilteringTestFacadeAddress = address);
                SecurityServer server;
                ResultPaneNode node;
                StartAntispam(console, out server, out node);

                var facade = new System.ServiceModel.ChannelFactory<Ui.Mmc.Implementation.Nodes.Protection.Tests.IManagementOfAttachmentFilteringSettingsTestFacade>(
                    new System.ServiceModel.BasicHttpBinding(), address + "/mail1").CreateChannel();
                // A fault from the facade call is swallowed. The test passes or fails only on the
                // page's state, which is checked after the call.
                try
                {
                    facade.TestChangeAttachmentFilteringSettingsThroughUi();
                }
                catch (System.ServiceModel.FaultException)
                {
                }

                Assert.True(((object[])node.Tag).OfType<HubProtectionViewModel>().Single().AttachmentFilteringSettingsViewModel.IsAttachmentFilteringEnabled);
            }
        }

        [Fact]
        public void AttachmentConditionsSetAndClearTheirRuleSettings()
        {
            var creator = new SubsetObjectCreator();
            var rule = creator.CreateObject<IAttachmentFilteringRule2>();
            rule.FileMasks.List.Add("*.exe");
            rule.FileMasks.Enabled = true;
            // Only the formats, the rule and the resource provider are given; the other
            // dependencies are null, and the condition view models used here get by without them.
            var factory = new ConditionViewModelFactory(null, null, null, new RecognizedFormats(), null, null, null, null, rule, ResourceProvider);
            var inclusions = factory.CreateInclusionConditionViewModels();

            inclusions.OfType<MacrosConditionViewModel>().Single().Select();
            inclusions.OfType<PasswordProtectedConditionViewModel>().Single().Select();
            var size = inclusions.OfType<FileSizeConditionViewModel>().Single();
            size.Select();
            size.MaximumSize = 5;
            var masks = inclusions.OfType<FileNameConditionViewModel>().Single();
            // The file-name condition starts selected because the rule already has an enabled
            // mask.
            Assert.True(masks.IsSelected);
            // Unselecting the condition both disables the masks and empties the mask list.
            masks.Unselect();

            Assert.True(rule.DetectDocumentsWithMacros && rule.DetectPasswordProtected && rule.BySize.IsFilteringBySizeEnabled);
            // MaximumSize is set in megabytes and stored in bytes: 5 gives 5 × 1024 × 1024 =
            // 5242880.
            Assert.Equal(5 * 1024 * 1024, rule.BySize.MaximumSizeInBytes);
            Assert.False(rule.FileMasks.Enabled);
            Assert.Empty(rule.FileMasks.List);
        }

        /// <summary>
        /// The rejected values show what the IP check refuses: a mask length over 32, an octet over
        /// 255, only three octets, and text that is not an address at all.
        /// </summary>
        [Theory]
        [InlineData("10.1.2.3", true)]
        [InlineData("10.0.0.0/8", true)]
        [InlineData("192.168.1.0/24", true)]
        [InlineData("10.0.0.0/33", false)]
        [InlineData("256.1.1.1", false)]
        [InlineData("10.1.2", false)]
        [InlineData("spammer@example.com", false)]
        public void ABlacklistIpEntryMustBeAnAddressOrASubnet(string value, bool valid)
        {
            var item = new SubsetObjectCreator().CreateObject<IAntispamBlacklistItem>();
            item.Id = "1";
            // The uniqueness validator is given an empty list, so only the format of the value
            // decides the result.
            var edit = new BlacklistItemEditDialogViewModel(item, ResourceProvider,
                new UniqueValueValidatorForItemsList<IAntispamBlacklistItem>(new IAntispamBlacklistItem[0], new AntispamExclusionEqualityComparer<IAntispamBlacklistItem>()));
            edit.UseIPType = true;
            edit.ItemValue = value;

            Assert.Equal(valid, edit.IsValidationSucceeded);
        }

        [Fact]
        public void OnlyKeyChangesOfAnEntryAreCritical()
        {
            var creator = new SubsetObjectCreator();
            var entry = creator.CreateObject<IAntispamWhitelistItem>();
            entry.ItemValue = "partner@example.com";
            entry.IsSender = true;
            // Each qualifier keeps the original entry. DoesModelCriticalyChanged then compares
            // that original with an edited copy.
            var whitelist = new AntispamWhitelistItemCriticalChangesQualifier(entry);
            var blocked = creator.CreateObject<IAntispamBlacklistItem>();
            blocked.ItemValue = "10.0.0.1";
            var blacklist = new AntispamBlacklistItemCriticalChangesQualifier(blocked);

            // CloneObject gives independent copies, so each copy below differs from its original
            // in exactly one field.
            var commented = creator.CloneObject(entry);
            commented.Comment = "a partner";
            var massMailOnly = creator.CloneObject(entry);
            massMailOnly.IsMassMailExclusionOnly = true;
            var receiver = creator.CloneObject(entry);
            receiver.IsSender = false;
            var retyped = creator.CloneObject(blocked);
            retyped.ItemType = AntispamBlacklistItemType.Ip;

            // A comment edit is not critical, while the mass-mail flag, the sender flag and the
            // blacklist item type are.
            Assert.False(whitelist.DoesModelCriticalyChanged(commented));
            Assert.True(whitelist.DoesModelCriticalyChanged(massMailOnly));
            Assert.True(whitelist.DoesModelCriticalyChanged(receiver));
            Assert.True(blacklist.DoesModelCriticalyChanged(retyped));
        }
    }
}
