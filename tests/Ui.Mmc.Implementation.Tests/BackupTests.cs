/*
 * End-to-end tests of the snap-in's backup (quarantine) views. Each test starts simulated servers
 * through RunningConsole and fills their backup databases with Message and Add. It then loads a
 * Backup node and works with the parts the node keeps in its Tag: the pane model that reads the
 * data, the filters, and the context-action provider. Together the tests cover paging, sorting,
 * summaries and filters, a profile's shared source, deleting and the cleaner dialog, sending to
 * recipients or other addresses, saving to disk, analysis and not-spam claims, the actions shown
 * for a selection, object properties, and storage limits. User answers come from console.Answer,
 * DialogAnswerer or AnsweringRequester. Asynchronous results are polled with WaitUntil or
 * SpinWait.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Common.Services;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Backup;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Resources.Strings;
using SecurityForExchange.Servers;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Filters;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Nodes.Settings.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class BackupTests
    {
        /// <summary>
        /// Expected texts are looked up through this same invariant-culture provider, so the
        /// assertions do not depend on the machine's culture.
        /// </summary>
        private static readonly IResourceProvider ResourceProvider = new StringResourcesProviderFactory().CreateResourceProvider(CultureInfo.InvariantCulture);
        /// <summary>
        /// The default order for Fetch: newest received first.
        /// </summary>
        private static readonly SortingRule Newest = new SortingRule { ColumnName = "TimeReceived", SortDirection = ListSortDirection.Descending };

        /// <summary>
        /// TimeSent is always one hour before TimeReceived. Threat is set only for Infected
        /// verdicts. For example, hoursAgo 30 gives a message received 30 hours ago.
        /// </summary>
        private static QuarantineMetadataPayload Message(string subject, VerdictCodes verdict = VerdictCodes.Spam, long size = 100, int hoursAgo = 1, string to = "user@example.com")
        {
            return new QuarantineMetadataPayload
            {
                Subject = subject,
                Verdict = verdict,
                Size = size,
                TimeReceived = DateTime.UtcNow.AddHours(-hoursAgo),
                TimeSent = DateTime.UtcNow.AddHours(-hoursAgo - 1),
                FromAddress = "sender@example.org",
                ToAddresses = to,
                Type = MetadataType.Smtp,
                Source = MetadataSource.Antispam,
                Threat = verdict == VerdictCodes.Infected ? "EICAR-Test-File" : null,
                Headers = "Received: from relay.example.org"
            };
        }

        private static TypedQuarantineMetadata Add(SecurityServer server, QuarantineMetadataPayload payload)
        {
            // The stored content is "content of " plus the subject in UTF-8. The saving test reads
            // this text back from disk.
            return server.AddBackupObject(payload, Encoding.UTF8.GetBytes("content of " + payload.Subject));
        }

        /// <summary>
        /// Wraps a backup node after it has loaded. Its Tag must be an object array holding exactly
        /// one pane model, one filter view model and one actions provider, otherwise Single throws.
        /// Building a new Backup on the same node loads it again, which is how the tests check what
        /// survives a reload.
        /// </summary>
        private sealed class Backup
        {
            public Backup(ResultPaneNode node)
            {
                Node = node;
                RunningConsole.Await(node.LoadCommand, () => node.LoadCommand.Execute(null));
                var parts = (object[])node.Tag;
                PaneModel = parts.OfType<BackupPaneModel>().Single();
                Filters = parts.OfType<FiltersViewModel>().Single();
                Actions = parts.OfType<IContextActionsProvider>().Single();
            }

            public ResultPaneNode Node { get; private set; }

            public BackupPaneModel PaneModel { get; private set; }

            public FiltersViewModel Filters { get; private set; }

            public IContextActionsProvider Actions { get; private set; }

            public BackupPageDataFetcher Fetch(int pageIndex, int pageSize, SortingRule orderBy = null)
            {
                var fetcher = new BackupPageDataFetcher();
                // Always uses the current filter expression. The last argument tells whether any
                // filter is applied; with none applied, the first test expects FilteredSummary to
                // be null.
                fetcher.Fetch(PaneModel.BackupReader, pageIndex, pageSize, 1, Filters.CreateFilteringExpression(), orderBy ?? Newest, Filters.AppliedFilters.Any());
                return fetcher;
            }

            public ContextActions ActionsFor(params TypedQuarantineMetadata[] objects)
            {
                return Actions.GetAppropriateActionsForObjects(objects);
            }
        }

        /// <summary>
        /// Checks CanExecute first, so a disabled action fails the test here.
        /// </summary>
        private static void Run(CompositeAction action)
        {
            Assert.True(action.Command.CanExecute(null));
            action.Command.Execute(null);
        }

        /// <summary>
        /// Finds an action by its shown name. It throws if the action is missing or appears more
        /// than once.
        /// </summary>
        private static CompositeAction Action(ContextActions actions, string name)
        {
            return actions.ActionsList.Single(action => action.Name == name);
        }

        /// <summary>
        /// Polls every 20 ms and fails through Assert once 20 seconds have passed.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "the condition was not met in time");
                Thread.Sleep(20);
            }
        }

        private static string[] Subjects(BackupPageDataFetcher fetcher)
        {
            return fetcher.MetadataObjects.Select(metadata => metadata.Payload.Subject).ToArray();
        }

        /// <summary>
        /// Keeps only the last error presented, so a null Error means no error was reported at all.
        /// </summary>
        private sealed class ErrorCollector : IGeneralErrorPresenter
        {
            public Exception Error { get; private set; }

            public void PresentError(Exception exception)
            {
                Error = exception;
            }
        }

        /// <summary>
        /// Answers an entity request without user input. It builds the view model from the proposed
        /// entity, lets _answer fill it in, and calls the continuation only if validation passes.
        /// Shown keeps the last view model so a test can read its errors or texts.
        /// </summary>
        private sealed class AnsweringRequester<TEntity, TViewModel> : IEntityRequester<TEntity> where TViewModel : ViewModelBase
        {
            private readonly Func<TEntity, TViewModel> _createViewModel;
            private readonly Action<TViewModel> _answer;
            private readonly Func<TViewModel, TEntity> _result;

            public AnsweringRequester(Func<TEntity, TViewModel> createViewModel, Action<TViewModel> answer, Func<TViewModel, TEntity> result)
            {
                _createViewModel = createViewModel;
                _answer = answer;
                _result = result;
            }

            public TViewModel Shown { get; private set; }

            public void Request(Action<TEntity> entityProvidedContinuation, TEntity proposedEntityObject = default(TEntity))
            {
                Shown = _createViewModel(proposedEntityObject);
                _answer(Shown);
                if (Shown.ValidationInformation.IsValid)
                {
                    entityProvidedContinuation(_result(Shown));
                }
            }
        }

        /// <summary>
        /// Cancels each operation before passing it on. The cleaner test uses it to check that a
        /// cancelled run deletes nothing.
        /// </summary>
        private sealed class CancelledOperationPerformer : ITrackableAsyncOperationPerformer
        {
            private readonly ITrackableAsyncOperationPerformer _performer;

            public CancelledOperationPerformer(ITrackableAsyncOperationPerformer performer)
            {
                _performer = performer;
            }

            public void Execute(Enterprise.Ui.Mmc.Presentation.AsyncOperations.AsyncOperation asyncOperation)
            {
                asyncOperation.Cancel();
                _performer.Execute(asyncOperation);
            }
        }

        /// <summary>
        /// Each call builds a new executer that connects through a new RemoteProviderFactory.
        /// </summary>
        private static BackupedObjectActionsExecuter Executer()
        {
            return new BackupedObjectActionsExecuter(new BackupConnector(new RemoteProviderFactory()));
        }

        [Fact]
        public void BrowsingAServerBackupPagesSortsSummarizesAndKeepsTheServerFilter()
        {
            using (var console = new RunningConsole())
            {
                // Only mail1 gets messages; mail2 is used later to show that filters are kept per
                // server.
                var server = console.StartServer("mail1");
                console.StartServer("mail2");
                Add(server, Message("old", size: 5000, hoursAgo: 30));
                Add(server, Message("middle", size: 100, hoursAgo: 20));
                Add(server, Message("new", size: 2000, hoursAgo: 10));
                console.Start("mail1", "mail2");
                var backup = new Backup(console.Node("mail1", "Backup"));

                // Sizes 5000, 100 and 2000 received 30, 20 and 10 hours ago. Pages of 2, newest
                // first, give new and middle, then old. The total size is 5000 + 100 + 2000 =
                // 7100.
                var firstPage = backup.Fetch(0, 2);
                Assert.Equal(new[] { "new", "middle" }, Subjects(firstPage));
                Assert.Equal(new[] { "old" }, Subjects(backup.Fetch(1, 2)));
                Assert.Equal(3, firstPage.CollectionSummary.ObjectCount);
                Assert.Equal(7100, firstPage.CollectionSummary.TotalSize);
                Assert.Null(firstPage.FilteredSummary);
                // Sorted by size ascending: middle (100), new (2000), old (5000).
                Assert.Equal(new[] { "middle", "new", "old" }, Subjects(backup.Fetch(0, 3, new SortingRule { ColumnName = "Size", SortDirection = ListSortDirection.Ascending })));

                // Size greater than 1000 keeps new and old. A received range starting two days
                // before its end still includes old, from 30 hours ago. So 2 of the 3 objects
                // match.
                var size = (NumberEqualityFilterExpressionViewModel)backup.Filters.AddFilter(new FilterExpressionDescriptor("Size", string.Empty));
                size.Operation = NumberEqualityFilterExpressionOperations.Greater;
                size.ValueText = "1000";
                var received = (DateTimeFilterExpressionViewModel)backup.Filters.AddFilter(new FilterExpressionDescriptor("TimeReceived", string.Empty));
                received.From = received.To.AddDays(-2);
                backup.Filters.ApplyFilters();
                var filtered = backup.Fetch(0, 10);
                Assert.Equal(new[] { "new", "old" }, Subjects(filtered));
                Assert.Equal(2, filtered.FilteredSummary.Value.ObjectCount);
                Assert.Equal(3, filtered.CollectionSummary.ObjectCount);

                // Loading the same node again must bring back both applied filters with their
                // values, in the order they were added.
                var reloaded = new Backup(backup.Node);
                var kept = (NumberEqualityFilterExpressionViewModel)reloaded.Filters.AppliedFilters.First().ViewModel;
                Assert.Equal("1000", kept.ValueText);
                Assert.Equal(NumberEqualityFilterExpressionOperations.Greater, kept.Operation);
                Assert.Equal(received.From, ((DateTimeFilterExpressionViewModel)reloaded.Filters.AppliedFilters.Last().ViewModel).From);
                Assert.Equal(new[] { "new", "old" }, Subjects(reloaded.Fetch(0, 10)));
                Assert.Empty(new Backup(console.Node("mail2", "Backup")).Filters.AppliedFilters);
            }
        }

        [Fact]
        public void TheBackupNodeOfAProfileBrowsesTheChosenSourceDatabaseThroughItsWatchdogServer()
        {
            using (var console = new RunningConsole())
            {
                console.StartDomain().ProductAdministrators.Add("admin");
                var mail1 = console.StartServer("mail1");
                var mail2 = console.StartServer("mail2");
                // mail2 shares mail1's backup database, so the profile sees both messages through
                // one source.
                mail2.BackupDatabase = mail1.BackupDatabase;
                var installations = console.Domain.Load<IServerProductInstallationList3>();
                // Sets the SQL server name of every local installation before saving the list to
                // the domain.
                foreach (var installation in installations.LocalSubsets)
                {
                    installation.BackendDatabaseConfiguration.SqlServerName = "sql1";
                }
                console.Domain.Save(installations);
                Add(mail1, Message("from mail1"));
                Add(mail2, Message("from mail2", hoursAgo: 2));
                var profile = console.AddProfile("Sales", "mail1", "mail2");
                console.Start();

                var node = console.Node("Profiles", "Sales", "Backup");
                Assert.Equal(MmcIcons.Quarantine, node.ImageIndex);
                var backup = new Backup(node);
                var source = ((object[])node.Tag).OfType<ProfileBackupPresentationProvider>().Single().SavedConfiguration;
                // The expected source name is in upper case, although the SQL server was set to
                // lower-case "sql1".
                Assert.Equal("SQL1\\BACKUP", source.BackupName);
                Assert.Equal(new[] { "mail1.domain.local", "mail2.domain.local" }, source.AffectedServers);
                // With no choice saved yet, the expected watchdog is the first server of the
                // profile.
                Assert.Equal("mail1.domain.local", source.SelectedWatchdogName);
                Assert.Equal(new[] { "from mail1", "from mail2" }, Subjects(backup.Fetch(0, 10)));

                var creator = new SubsetObjectCreator();
                // Reads the console's local configuration under console.Home, where the chosen
                // source and watchdog of the profile are kept per profile name.
                var localConfiguration = new FileConfigurationManager(console.Home, new XmlSubsetSerializerProvider(creator), DefaultSubsets.Create(creator));
                var kept = localConfiguration.Load<IUserFiltersListsForAllServersSubset>().ServerUserFilters.Single(filter => filter.ServerName == profile.Name);
                Assert.Equal(new[] { "SQL1\\BACKUP", "mail1.domain.local" }, new[] { kept.BackupSource, kept.SelectedWatchdogName });
                // Changing the stored watchdog and loading the node again must make the node use
                // the stored value.
                localConfiguration.Modify<IUserFiltersListsForAllServersSubset>(subset => subset.ServerUserFilters.Single(filter => filter.ServerName == profile.Name).SelectedWatchdogName = "mail2.domain.local");
                new Backup(node);
                Assert.Equal("mail2.domain.local", ((object[])node.Tag).OfType<ProfileBackupPresentationProvider>().Single().SavedConfiguration.SelectedWatchdogName);
            }
        }

        [Fact]
        public void DeletingRemovesTheConfirmedSelectionThenEverythingTheFilterMatches()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var first = Add(server, Message("first"));
                var second = Add(server, Message("second", VerdictCodes.Infected));
                Add(server, Message("third", VerdictCodes.Infected));
                Add(server, Message("kept"));
                console.Start("mail1");
                var backup = new Backup(console.Node("mail1", "Backup"));

                // The user declines the confirmation, so nothing is deleted and all 4 objects
                // remain.
                console.Answer = _ => DialogResult.No;
                Run(backup.ActionsFor(first, second).DeleteAction);
                Assert.Equal(4, server.BackupDatabase.Objects.Length);

                // Takes the dialog's default answer, which must confirm the deletion. The delete
                // runs asynchronously, so the test polls until the count drops.
                console.Answer = parameters => parameters.GetDefaultResult();
                Run(backup.ActionsFor(first).DeleteAction);
                WaitUntil(() => server.BackupDatabase.Objects.Length == 3);
                Assert.Equal(ResourceProvider.GetString_Backup_ConfirmDeletingObjectMessage(), console.MessageBoxes.Last().Text);

                // Filters on the Infected verdict. With first already deleted, the cleaner should
                // remove second and third and leave only kept.
                var infected = (EnumerationFilterExpressionViewModel)backup.Filters.AddFilter(new FilterExpressionDescriptor("Verdict", string.Empty));
                infected.SelectedValue = VerdictCodes.Infected;
                backup.Filters.ApplyFilters();
                var presentation = new RemoteProviderFactory().GetProvider("mail1").GetService<IServerBackupPresentation>();
                new BackupCleanerDialog(new SynchronousTrackableAsyncOperationPerformer(new ErrorCollector()), presentation, Executer(), ResourceProvider)
                    .ShowBackupCleanerDialog(backup.Filters.CreateFilteringExpression(), Newest);
                Assert.Equal(new[] { "kept" }, server.BackupDatabase.Objects.Select(metadata => metadata.Payload.Subject));
            }
        }

        [Fact]
        public void TheCleanerDeletesPageAfterPageUntilNothingMatches()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                // 230 spam objects plus one infected object, which is not matched by the Verdict
                // equals Spam predicate.
                for (var index = 0; index < 230; index++)
                {
                    Add(server, Message("spam " + index));
                }
                Add(server, Message("infected", VerdictCodes.Infected));
                var presentation = new RemoteProviderFactory().GetProvider("mail1").GetService<IServerBackupPresentation>();
                var errors = new ErrorCollector();
                var spam = new BinaryPredicate("Verdict", BinaryPredicateTypes.Equal, VerdictCodes.Spam);
                using (var ui = new UiThread(_ => { }))
                {
                    // The run is cancelled before it starts, so all 231 objects must remain.
                    new BackupCleanerDialog(new CancelledOperationPerformer(new TrackableAsyncOperationPerformer(ui, ui, errors)), presentation, Executer(), ResourceProvider)
                        .ShowBackupCleanerDialog(spam, Newest);
                    // Sends an empty action through the UI thread before disposing it, so work
                    // already posted there gets its turn first.
                    ui.Send(Enterprise.Common.Actions.DoNothing);
                }
                Assert.Equal(231, server.BackupDatabase.Objects.Length);

                // A synchronous, uncancelled run must delete all 230 spam objects and report no
                // error.
                new BackupCleanerDialog(new SynchronousTrackableAsyncOperationPerformer(errors), presentation, Executer(), ResourceProvider)
                    .ShowBackupCleanerDialog(spam, Newest);

                Assert.Null(errors.Error);
                Assert.Equal(new[] { "infected" }, server.BackupDatabase.Objects.Select(metadata => metadata.Payload.Subject));
            }
        }

        [Fact]
        public void SendingGoesToTheOriginalRecipientsOrToOtherValidAddresses()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var first = Add(server, Message("first", to: "anna@example.com"));
                var second = Add(server, Message("second", to: "bob@example.com"));
                console.Start("mail1");
                var backup = new Backup(console.Node("mail1", "Backup"));

                // Each object goes to its own recipients from ToAddresses, so two sends are
                // expected, one to each address.
                Run(Action(backup.ActionsFor(first, second), ResourceProvider.GetString_Backup_SendObjectToRecipients()));
                WaitUntil(() => server.SentBackupObjects.Length == 2);
                Assert.Equal(new[] { "anna@example.com", "bob@example.com" }, server.SentBackupObjects.Select(sent => sent.Recipients).OrderBy(to => to));
                Assert.Equal(ResourceProvider.GetString_Backup_SendToRecipientsConfirmation(), console.MessageBoxes.Last().Text);
                // Sending to other addresses is expected to be offered for a single object only,
                // not for two.
                Assert.DoesNotContain(backup.ActionsFor(first, second).ActionsList, action => action.Name == ResourceProvider.GetString_Backup_SendToCustomAddresses());

                var recipients = "boss@example.com";
                // The answer reads recipients when it runs, so changing that variable between
                // Execute calls changes what the user seems to type.
                var requester = new AnsweringRequester<SendToCustomAddressesRequestEditingObject, SendToCustomAddressesRequestViewModel>(
                    proposed => new SendToCustomAddressesRequestViewModel(proposed, ResourceProvider),
                    viewModel =>
                    {
                        viewModel.RecipientsAddresses = recipients;
                        viewModel.IsUserAgreed = true;
                    },
                    viewModel => viewModel.EditingObject);
                var sent = 0;
                var errors = new ErrorCollector();
                using (var jobs = new ThreadPoolJobExecuter(_ => { }))
                {
                    var action = new SendToCustomAddressesBackupAction(ResourceProvider, CultureInfo.InvariantCulture, new SynchronousTrackableAsyncOperationPerformer(errors), null, Executer(),
                        requester, new TrackableAsyncOperationPerformer(jobs, null, errors), () => sent++);
                    // One invalid address fails validation. The continuation is not called, so
                    // nothing more is sent and the count stays at the 2 from before.
                    recipients = "boss@example.com; not-an-address";
                    action.Execute(first);
                    Assert.Equal(ResourceProvider.GetString_Backup_SendToCustomAddresses_RecipientsAreInvalid(), requester.Shown.ValidationInformation.FirstError);
                    Assert.Equal(2, server.SentBackupObjects.Length);

                    recipients = "boss@example.com; audit@example.com";
                    action.Execute(first);
                }
                // Only the valid second request reaches the completion callback.
                Assert.Equal(1, sent);
                var custom = server.SentBackupObjects.Last();
                Assert.Equal(first.MetadataId, custom.MetadataId);
                Assert.Equal("boss@example.com; audit@example.com", custom.Recipients);
                Assert.Equal(ResourceProvider.GetString_Backup_SendToCustomAddresses_DefaultSubject(), custom.Subject);
                // The description is expected to contain "Subject" and a colon from the resources,
                // followed by the original subject.
                Assert.Contains(ResourceProvider.GetString_Backup_Subject() + ResourceProvider.GetString_Common_Colon() + " first", custom.Description);
            }
        }

        [Fact]
        public void SavingAnObjectWarnsOfThreatsFirstAndWritesItsContentToTheChosenFile()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var infected = Add(server, Message("invoice", VerdictCodes.Infected));
                console.Start("mail1");
                var backup = new Backup(console.Node("mail1", "Backup"));
                var file = Path.Combine(console.Home, "saved.eml");
                var dialogs = 0;
                // Counts the save dialogs and answers each one with the target file.
                console.SnapIn.DialogAnswerer = dialog =>
                {
                    dialogs++;
                    ((SaveFileDialog)dialog).FileName = file;
                    return DialogResult.OK;
                };

                // Without an approving answer, the threat warning is the only message box, and no
                // save dialog is opened.
                Run(Action(backup.ActionsFor(infected), ResourceProvider.GetString_Backup_SaveObjectToDisk()));
                Assert.Equal(ResourceProvider.GetString_Backup_ConfirmSavingObjectFromBackupToDiskWithPotentialVirusThreat(), console.MessageBoxes.Single().Text);
                Assert.Equal(0, dialogs);

                console.Answer = _ => DialogResult.Yes;
                Run(Action(backup.ActionsFor(infected), ResourceProvider.GetString_Backup_SaveObjectToDisk()));
                Assert.Equal(1, dialogs);
                // Three message boxes are expected: the first warning, the warning again, and
                // finally the success message once the asynchronous save finishes.
                Assert.True(SpinWait.SpinUntil(() => console.MessageBoxes.Count == 3, TimeSpan.FromSeconds(20)));
                Assert.Equal(ResourceProvider.GetString_Backup_SaveObjectToDiskSucceded(), console.MessageBoxes[2].Text);
                Assert.Equal("content of invoice", File.ReadAllText(file));
            }
        }

        [Fact]
        public void ObjectsForAnalysisAreSentForAnalysisAndSpamMayBeClaimedNotSpam()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var unsure = Add(server, Message("unsure", VerdictCodes.ForAnalysis));
                var spam = Add(server, Message("offer", VerdictCodes.Spam));
                console.Start("mail1");
                var backup = new Backup(console.Node("mail1", "Backup"));
                var forAnalysis = ResourceProvider.GetString_Backup_SendObjectForAnalysis();
                var claimNotSpam = ResourceProvider.GetString_Backup_ClaimNotSpam();

                // Sending for analysis is not offered for a mixed selection. Claiming not-spam is
                // offered for the spam object but not for the ForAnalysis one.
                Assert.DoesNotContain(backup.ActionsFor(unsure, spam).ActionsList, action => action.Name == forAnalysis);
                Assert.DoesNotContain(backup.ActionsFor(unsure).ActionsList, action => action.Name == claimNotSpam);
                Assert.Contains(backup.ActionsFor(spam).ActionsList, action => action.Name == claimNotSpam);
                Run(Action(backup.ActionsFor(unsure), forAnalysis));
                WaitUntil(() => server.SentBackupObjects.Length == 1);
                Assert.Equal(SecurityServer.AnalysisPurpose, server.SentBackupObjects.Single().Purpose);

                var creator = new SubsetObjectCreator();
                var localConfiguration = new FileConfigurationManager(console.Home, new XmlSubsetSerializerProvider(creator), DefaultSubsets.Create(creator));
                // An empty address is entered on the first request. A null value leaves whatever
                // address the view model proposed.
                var replyTo = "";
                var requester = new AnsweringRequester<ClaimNotSpamRequestEditingObject, ClaimNotSpamRequestViewModel>(
                    proposed => new ClaimNotSpamRequestViewModel(proposed, ResourceProvider),
                    viewModel =>
                    {
                        if (replyTo != null)
                        {
                            viewModel.SenderAddress = replyTo;
                        }
                        viewModel.IsUserAgreed = true;
                    },
                    viewModel => viewModel.EditingObject);
                var errors = new ErrorCollector();
                using (var jobs = new ThreadPoolJobExecuter(_ => { }))
                {
                    var action = new SendClaimNotSpamMessageFromBackupAction(ResourceProvider, new SynchronousTrackableAsyncOperationPerformer(errors), null, Executer(),
                        requester, localConfiguration, new TrackableAsyncOperationPerformer(jobs, null, errors), Enterprise.Common.Actions.DoNothing);
                    action.Execute(spam);
                    // An empty sender address fails validation, and the agreement text shown must
                    // include the message headers.
                    Assert.Equal(ResourceProvider.GetString_Backup_SendNotSpam_SenderAddress_ShouldBeSpecified(), requester.Shown.ValidationInformation.FirstError);
                    Assert.Contains(spam.Payload.Headers, requester.Shown.AgreementText);

                    replyTo = "postmaster@example.com";
                    action.Execute(spam);
                    replyTo = null;
                    // This third request enters no address, yet Shown.SenderAddress is expected to
                    // be the earlier one. So the address given before must be proposed again.
                    action.Execute(spam);
                }
                Assert.Equal("postmaster@example.com", requester.Shown.SenderAddress);
                var claim = server.SentBackupObjects.Last();
                Assert.Equal(SecurityServer.NotSpamClaimPurpose, claim.Purpose);
                Assert.Equal("postmaster@example.com", claim.ReplyTo);
                Assert.Null(errors.Error);
            }
        }

        [Fact]
        public void TheActionsOfferedFollowTheSelection()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                var spam = Add(server, Message("offer"));
                var infected = Add(server, Message("invoice", VerdictCodes.Infected));
                console.Start("mail1");
                var backup = new Backup(console.Node("mail1", "Backup"));
                var grid = new QuarantineGridViewModel(new PageNavigatorViewModel(ResourceProvider));
                var menu = new WrappableContextActionList(grid, ResourceProvider);
                grid.SetContextActionsProvider(backup.Actions);
                grid.Items = backup.Fetch(0, 10).MetadataObjects.Select(metadata => new QuarantineGridItemViewModel(metadata, ResourceProvider, CultureInfo.InvariantCulture)).ToArray();
                // With nothing selected, no context menu is available.
                Assert.False(grid.IsContextMenuAvailable);

                grid.CurrentSelection = new[] { spam };
                // For one spam object, six actions are expected in exactly this order.
                Assert.Equal(new[]
                {
                    ResourceProvider.GetString_Backup_DeleteObject(), ResourceProvider.GetString_Common_Properties(), ResourceProvider.GetString_Backup_SaveObjectToDisk(),
                    ResourceProvider.GetString_Backup_SendObjectToRecipients(), ResourceProvider.GetString_Backup_SendToCustomAddresses(), ResourceProvider.GetString_Backup_ClaimNotSpam()
                }, menu.Items.Select(action => action.Name));
                Assert.True(menu.IsSendingApplicable);

                grid.CurrentSelection = new[] { spam, infected };
                // Two objects reduce the menu to sending and deleting. Properties and saving apply
                // only to a single object, so they cannot execute.
                Assert.Equal(new[] { ResourceProvider.GetString_Backup_SendObjectToRecipients(), ResourceProvider.GetString_Backup_DeleteObject() },
                    grid.ContextMenuItems.ActionsList.Select(action => action.Name));
                Assert.False(menu.ShowPropertiesAction.Command.CanExecute(null));
                Assert.False(menu.SaveObjectAction.Command.CanExecute(null));
            }
        }

        [Fact]
        public void ThePropertiesOfAnObjectListItsFieldsAsTheUserReadsThem()
        {
            // 3 * 1024 * 1024 = 3145728 bytes, which is expected to be shown as "3 MB".
            var metadata = new TypedQuarantineMetadata { MetadataId = 1, Payload = Message("invoice", VerdictCodes.Infected, 3 * 1024 * 1024) };

            var rows = QuarantineGridItemHelper.GetQuarantineItemPropertiesToDisplay(new QuarantineGridItemViewModel(metadata, ResourceProvider, CultureInfo.InvariantCulture), ResourceProvider);

            Assert.Equal(18, rows.Count);
            Func<string, BackupObjectSinglePropertyViewModel> row = key => rows.Single(item => item.Key == key);
            Assert.Equal("Infected", row(ResourceProvider.GetString_Backup_Verdict()).Value);
            Assert.Equal("EICAR-Test-File", row(ResourceProvider.GetString_Backup_Threat()).Value);
            Assert.True(row(ResourceProvider.GetString_Backup_Threat()).MayContainManyData);
            Assert.Equal("3 MB", row(ResourceProvider.GetString_Backup_Size()).Value);
            // The Antispam source is expected to be shown as "Anti-Spam".
            Assert.Equal("Anti-Spam", row(ResourceProvider.GetString_Backup_Component()).Value);
        }

        [Fact]
        public void TheBackupStorageLimitsAreSavedToTheServerAndReadBack()
        {
            using (var console = new RunningConsole())
            {
                var server = console.StartServer("mail1");
                console.Start("mail1");
                var node = console.Show("mail1", "Settings");
                var limits = ((SettingsPaneViewModel<IRenviliaDeploymentInformation>)node.PaneViewModel).Backup;

                limits.MaxDaysSpentInStorage.Value = 30;
                limits.MaxStorageSizeInMegaBytes.Value = 2048;
                // Waits for the save command while Apply runs, then checks the values on the
                // server.
                RunningConsole.Await(node.SaveCommand, node.Apply);
                Assert.Equal(30, server.GetSubset<IBackupConfigurationSubset2>().MaxDaysSpentInStorage);
                Assert.Equal(2048, server.GetSubset<IBackupConfigurationSubset2>().MaxStorageSizeInMegaBytes);

                // A local change that is not saved must be replaced by the server's value 30 after
                // the refresh.
                limits.MaxDaysSpentInStorage.Value = 1;
                RunningConsole.Await(node.LoadCommand, node.Refresh);
                Assert.True(SpinWait.SpinUntil(() => limits.MaxDaysSpentInStorage.Value == 30, TimeSpan.FromSeconds(20)));
            }
        }
    }
}
