/*
 * Builds the protection pane of a server or profile node. It creates the mailbox antivirus,
 * transport antivirus and general antivirus view models, plus the antispam pages, and gathers
 * every object that must be loaded and saved in ProtectionPages.LoadTargets. The mailbox page
 * subscribes to the Loaded and Saved callbacks, so its on-demand persistence and its scan tasks
 * follow each batch load and save. SetUpProtectionPane must run last, because it copies
 * LoadTargets into the node's Tag and its load action, and it delays building the
 * ProtectionPaneViewModel until the first view is requested.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.AttachmentFiltering;

using Enterprise.Configuration;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker.ViewModel;
using Enterprise.Ui.Mmc.Presentation.TaskManaging;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Dialogs.OnDemandMailboxScanning;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn
    {
        /// <summary>
        /// Identifiers of the remote tasks driven through CreateScanTask; each server or profile
        /// node gets its own operator for each of them.
        /// </summary>
        private const string BackgroundScanTaskId = "MailboxBackgroundScan";
        private const string OnDemandScanTaskId = "MailboxOnDemandScan";
        /// <summary>
        /// Interval handed to every scan task operator for polling task state: one second.
        /// </summary>
        private static readonly TimeSpan ScanTaskPollingPeriod = TimeSpan.FromSeconds(1);

        partial void AddProtectionPanes(ServerNodes server)
        {
            var pages = new ProtectionPages();
            // Feature and profile-centralization view models go in first, so the same batch load
            // that fills the pages also fills them.
            pages.LoadTargets.AddRange(new object[] { server.Features, server.ProfileCentralization });
            // CreateMailboxAntivirusPage appends its own settings containers to LoadTargets before
            // it returns, so they come before the page view models added below.
            pages.Mailbox = CreateMailboxAntivirusPage(server, pages);
            pages.Transport = new TransportAntivirusProtectionViewModel(_resourceProvider);
            pages.General = CreateAntivirusGeneralSettingsPage(server);
            // KsnSettingsViewModel is listed on its own, next to the General page that holds it.
            pages.LoadTargets.AddRange(new object[] { pages.Mailbox, pages.Transport, pages.General, pages.General.KsnSettingsViewModel });
            AddAntispamPages(server, pages);
            // Must stay last: SetUpProtectionPane copies LoadTargets, so anything appended
            // afterwards would be missing from the Tag and from the load batch.
            SetUpProtectionPane(server, pages);
        }

        private void SetUpProtectionPane(ServerNodes server, ProtectionPages pages)
        {
            // One snapshot serves as both the Tag, which ReloadPanes scans for subset matches, and
            // the batch for every load.
            var loadTargets = pages.LoadTargets.ToArray();
            server.Protection.Tag = loadTargets;
            SetUpPane(server.Protection, null,
                () =>
                {
                    server.Loader.LoadBatch(loadTargets);
                    // Raised after LoadBatch returns, so handlers such as the mailbox page's
                    // AcceptChanges run on loaded values.
                    pages.Loaded();
                },
                () => SaveProtection(server, pages));
            // Keep the factory that SetUpPane installed, because the wrapper calls it. Reading
            // server.Protection.ViewFactory inside the wrapper would call the wrapper itself.
            var createView = server.Protection.ViewFactory;
            server.Protection.ViewFactory = () =>
            {
                // The pane view model is built on the first view request and reused afterwards.
                // SetUpPane left it null, and the content presenter reads node.PaneViewModel
                // lazily, so it picks up this value.
                server.Protection.PaneViewModel = server.Protection.PaneViewModel ?? CreateProtectionPane(server, pages);
                return createView();
            };
        }

        private static void SaveProtection(ServerNodes server, ProtectionPages pages)
        {
            // Builds a fresh array from LoadTargets rather than reusing the load snapshot, then
            // raises Saved for the on-demand persistence manager.
            server.Loader.Save(pages.LoadTargets.ToArray());
            pages.Saved();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object CreateProtectionPane(ServerNodes server, ProtectionPages pages)
        {
            return new ProtectionPaneViewModel(pages.General, pages.Mailbox, pages.Hub, server.Features, server.ProfileCentralization);
        }

        private MailboxAntivirusProtectionViewModel CreateMailboxAntivirusPage(ServerNodes server, ProtectionPages pages)
        {
            var mailboxSettings = new VsapiScanningSettingsContainer();
            // The on-demand subset is created here and shared by the persistence manager, the
            // items dialog and the on-demand view model, so they all edit one object.
            var onDemandSettings = new OnDemandScanningSettingsContainer { OnDemandMailboxScanningSubset = _objectCreator.CreateObject<IOnDemandMailboxScanningSubset>() };
            // The lambda reads OnDemandMailboxScanningSubset each time it is invoked, so it
            // follows the container's current subset.
            var onDemandPersistence = new SubsetsPersistenceManager(() => new object[] { onDemandSettings.OnDemandMailboxScanningSubset });
            // Both operators address server.Name, which for a profile node is the first member
            // server's FQDN or the profile name.
            var backgroundScan = CreateScanTask(server, BackgroundScanTaskId);
            var onDemandScan = CreateScanTask(server, OnDemandScanTaskId);
            // Loaded is a multicast Action that starts as DoNothing, so += chains this handler
            // after any others.
            pages.Loaded += () =>
            {
                onDemandPersistence.AcceptChanges();
                // Scan task state is refreshed only when the AntivirusEws feature is deployed;
                // otherwise the operators are not touched on load.
                if (server.Features.IsFeatureDeployed("AntivirusEws"))
                {
                    backgroundScan.Refresh();
                    onDemandScan.Refresh();
                }
            };
            pages.Saved += onDemandPersistence.AcceptChanges;

            var commonSettings = new MailboxAntivirusProtectionCommonSettingsViewModel(_resourceProvider, mailboxSettings);
            var storages = new StoragesForBackgroundScanningSelectionViewModel(_resourceProvider, _objectCreator);
            var backgroundScanning = new MailboxBackgroundScanningViewModel(
                new MailboxBackgroundScanningTogglerViewModel(backgroundScan, _resourceProvider),
                new MailboxBackgroundScanningProgressViewModel(_jobExecuter, _uiThread, backgroundScan, server.Configuration, _resourceProvider, _objectCreator.CreateObject<IBackgroundScanningInformationSubset2>()),
                _resourceProvider,
                mailboxSettings);
            var folderChoosingDialog = new PublicFolderChoosingDialog(_helpExecuter, _dialogPresenter, _resourceProvider, server.Configuration,
                new SynchronousTrackableAsyncOperationPerformer(_messageBoxErrorPresenter));
            var onDemandScanning = new MailboxOnDemandScanningViewModel(
                new MailboxOnDemandScanningTogglerViewModel(onDemandScan, _resourceProvider, onDemandPersistence, _userNotifier),
                new MailboxOnDemandScanningProgressViewModel(_jobExecuter, _uiThread, onDemandScan, server.Configuration, _resourceProvider, _objectCreator.CreateObject<IOnDemandScanningInformationSubset>()),
                new OnDemandScanningItemsChoosingDialog(_resourceProvider, _dialogPresenter, _helpExecuter, _adObjectPicker, _objectCreator, folderChoosingDialog, onDemandSettings),
                onDemandSettings);
            // Only these five objects join the batch. The on-demand and page view models are not
            // added, but onDemandSettings, which the on-demand view model receives, is.
            pages.LoadTargets.AddRange(new object[] { mailboxSettings, onDemandSettings, commonSettings, storages, backgroundScanning });
            return new MailboxAntivirusProtectionViewModel(commonSettings, storages, backgroundScanning, onDemandScanning, _resourceProvider);
        }

        private AsyncRemoteTaskOperator CreateScanTask(ServerNodes server, string taskId)
        {
            // The provider comes through a lambda, so GetProvider runs when the operator invokes
            // it, not when the operator is built.
            return new AsyncRemoteTaskOperator(() => _providerFactory.GetProvider(server.Name), taskId, _jobExecuter, _uiThread, _messageBoxErrorPresenter, _delayedJobExecuter, ScanTaskPollingPeriod);
        }

        private AntivirusGeneralSettingsViewModel CreateAntivirusGeneralSettingsPage(ServerNodes server)
        {
            var excludedAddresses = new AdObjectsEditableListViewModel(_serializerProvider, _adObjectPicker,
                new AdObjectsEditableListViewModelArguments(_jobExecuter, _activeDirectory, _uiThread, _resourceProvider, _objectCreator), false);
            excludedAddresses.Init();
            return new AntivirusGeneralSettingsViewModel(
                "AvSettings_General",
                new KsnSettingsViewModel<ICommonAntivirusSettings2>(server.Navigation.Create(server.Protection)),
                _resourceProvider,
                _dialogPresenter,
                _helpExecuter,
                (IAntivirusReplacementFileContentSubset)_defaultSubsetProvider.GetDefaultSubset(typeof(IAntivirusReplacementFileContentSubset)),
                (IAttachmentFilteringReplacementFileContentSubset)_defaultSubsetProvider.GetDefaultSubset(typeof(IAttachmentFilteringReplacementFileContentSubset)))
            {
                ExcludedFileMasks = new FileMaskListViewModel(new SubsetEditableListViewModelParameters(_validator), _objectCreator),
                ExcludedEmailAddresses = excludedAddresses
            };
        }

        /// <summary>
        /// Per-pane bag shared by the page builders: they add load targets and subscribe to Loaded
        /// and Saved, and SetUpProtectionPane consumes them.
        /// </summary>
        private sealed class ProtectionPages
        {
            public ProtectionPages()
            {
                LoadTargets = new List<object>();
                // Starting with DoNothing lets subscribers use += and lets the pane invoke both
                // callbacks without a null check.
                Loaded = Enterprise.Common.Actions.DoNothing;
                Saved = Enterprise.Common.Actions.DoNothing;
            }

            public MailboxAntivirusProtectionViewModel Mailbox { get; set; }

            public TransportAntivirusProtectionViewModel Transport { get; set; }

            public AntivirusGeneralSettingsViewModel General { get; set; }

            public HubProtectionViewModel Hub { get; set; }

            public List<object> LoadTargets { get; private set; }

            public Action Loaded { get; set; }

            public Action Saved { get; set; }
        }
    }
}
