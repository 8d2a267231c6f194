/*
 * Builds the hub antispam, attachment-filtering and bulk-message pages of a server's protection
 * node. When local settings name an address, it also exposes attachment-filtering editing through
 * a per-server WCF test facade. AddAntispamPages first calls CreateAntispamProtectionPage, which
 * wires the black and white lists, KSN settings and two DNS lists around one persistence
 * configurator and hooks their loading to pages.Loaded. It then assembles the attachment filter,
 * whose editors share blocking queues with the test facade. Each page built here is appended to
 * pages.LoadTargets, and the hub view model is stored in pages.Hub.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;

using Common.Configuration.BigListStorage;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antispam.Engine;

using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.FormatRecognizer;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Persistence;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Ui.Mmc.Implementation.Dialogs;
using Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel;
using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;
using Ui.Mmc.Implementation.Nodes.Protection.Model;
using Ui.Mmc.Implementation.Nodes.Protection.Tests;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn
    {
        /// <summary>
        /// Every service host that HostTestFacade opened; a host whose Open throws is never added.
        /// </summary>
        private readonly List<ServiceHost> _testFacadeHosts = new List<ServiceHost>();

        private void AddAntispamPages(ServerNodes server, ProtectionPages pages)
        {
            // Created first, so its view models enter pages.LoadTargets ahead of the hub and
            // attachment-filtering targets appended at the end of this method.
            var antispamProtection = CreateAntispamProtectionPage(server, pages);
            // One argument bundle shared by the whitelisted senders list and the attachment
            // filter.
            var adObjectsArguments = new AdObjectsEditableListViewModelArguments(_jobExecuter, _activeDirectory, _uiThread, _resourceProvider, _objectCreator);
            var whitelistedSenders = new AdObjectsEditableListViewModel(_serializerProvider, _adObjectPicker, adObjectsArguments, false);
            // Init runs before the list is handed to the bulk messages view model.
            whitelistedSenders.Init();
            var bulkMessages = new BulkMessagesFilteringSettingsViewModel(whitelistedSenders, _resourceProvider);
            // Each of these three queues goes both to an editor, dialog or the attachment filter
            // and to the test facade, so both sides use the same queue instance; the keywords
            // editor gets a queue of its own that nothing else holds.
            var fileTypesQueue = new BlockingQueue<EditingViewModel<FileTypesViewModel>>();
            var fileMasksQueue = new BlockingQueue<EditingViewModel<EditableItemsViewModel>>();
            var addressesQueue = new BlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>>();
            // The same recognized formats object feeds both the attachment filter and the file
            // format chooser dialog.
            var formats = new RecognizedFormats();
            var attachmentFiltering = new AttachmentFilteringSettingsViewModel(_objectCreator,
                new FileMasksEditor(_resourceProvider, _dataEditDialogPresenter, fileMasksQueue, new EditableListViewModelParameters(_validator)),
                new KeywordsEditor(_resourceProvider, _dataEditDialogPresenter, new BlockingQueue<EditingViewModel<KeywordListViewModel>>(), new SubsetEditableListViewModelParameters(_validator), _objectCreator),
                formats,
                new FileFormatsChooseDialog(_resourceProvider, _dataEditDialogPresenter, fileTypesQueue, formats),
                _dataEditDialogPresenter,
                addressesQueue,
                _resourceProvider,
                adObjectsArguments,
                _serializerProvider,
                _adObjectPicker);
            // The hub combines the transport page already stored in pages with the antispam,
            // attachment-filtering and bulk-message pages built here.
            pages.Hub = new HubProtectionViewModel(pages.Transport, antispamProtection, attachmentFiltering, bulkMessages, _resourceProvider.GetString_Protection_HubPane());
            // Saving goes through SaveProtection for the whole server's pages, wrapped as a
            // command that the test facade receives.
            var save = new CommandSkeleton(() => SaveProtection(server, pages));
            var testFacade = new ManagementOfAttachmentFilteringSettingsTestFacade(_uiThread, fileTypesQueue, fileMasksQueue, addressesQueue, server.Configuration, attachmentFiltering, new PersistenceManagerCommands(save));
            // HostTestFacade skips hosting when no address is configured, but the facade is still
            // added as a load target below.
            HostTestFacade(server.Node.DisplayName, testFacade);
            pages.LoadTargets.AddRange(new object[] { pages.Hub, attachmentFiltering, bulkMessages, testFacade });
        }

        private void HostTestFacade(string serverName, IManagementOfAttachmentFilteringSettingsTestFacade testFacade)
        {
            // The base address comes from local settings; a null or empty value means no test
            // facade is hosted at all.
            var address = _localConfiguration.Load<ITestFacadeHostingSettings>().AttachmentFilteringTestFacadeAddress;
            if (string.IsNullOrEmpty(address))
            {
                return;
            }
            // Trailing slashes are trimmed before appending one slash and the server name, so a
            // base of root/ or root// both give root/SRV1 for server SRV1, and each server gets
            // its own address.
            var host = new ServiceHost(testFacade, new Uri(address.TrimEnd('/') + "/" + serverName));
            // The host wraps an existing facade instance rather than a type, and WCF accepts such
            // an instance only in single instance context mode; without this line Open would
            // throw.
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            // An empty relative address puts the basic HTTP endpoint at the host's base address.
            host.AddServiceEndpoint(typeof(IManagementOfAttachmentFilteringSettingsTestFacade), new BasicHttpBinding(), string.Empty);
            host.Open();
            // Only reached after a successful Open, so the list holds open hosts only.
            _testFacadeHosts.Add(host);
        }

        private AntispamProtectionViewModel CreateAntispamProtectionPage(ServerNodes server, ProtectionPages pages)
        {
            // One persistence configurator backs the antispam subset container, and pages.Loaded
            // notifies it below.
            var persistence = new PersistenceManagerConfigurator(_uiThread);
            var container = new AntispamSubsetsContainer(persistence);
            // KSN settings share the container with the main antispam page and get a navigation
            // entry created from the server's protection node.
            var ksn = new AntispamKsnSettingsViewModel(container, server.Navigation.Create(server.Protection));
            // The operation performer and settings dialog presenter are each shared by the
            // blacklist and the whitelist.
            var operationPerformer = new TrackableAsyncOperationPerformer(_jobExecuter, _uiThread, _messageBoxErrorPresenter);
            var settingsDialogPresenter = new SettingsDialogPresenter(_dataEditDialogPresenter);
            // The current user's name from Environment.UserName is passed to both list
            // reader-writers and view models as the acting user.
            var actingUser = Environment.UserName;
            // The provider's GetService is passed below as a method group, so the list modifiers
            // are resolved when the view models invoke the delegate, not here.
            var provider = _providerFactory.GetProvider(server.Name);

            // The blacklist reader-writer serves both as the view model's file source and as the
            // reader of its import performer.
            var blacklistFile = new BlacklistFileToIdentifiableListReaderWriter(_serializerProvider, _timeProvider, _objectCreator, actingUser, _objectCreator, server.Configuration);
            // One column subset factory feeds the default view columns of both lists.
            var columns = new ColumnDefinitionsSubsetFactory(_objectCreator);
            // Columns are the permanent ones followed by the stored view defaults, and the list
            // starts sorted ascending by ItemValue.
            var blacklist = new AntispamBlacklistViewModel(new AntispamExclusionsViewModelArguments<IAntispamBlacklistItem, BlacklistItemEditDialogViewModel>(
                new ColumnDefinitions(new AntispamBlacklistPermanentColumnSettingsFactory(_resourceProvider).Create(), new AntispamBlacklistViewAspectSubsetDefaultValuesProvider(_objectCreator, columns).Build()).ToArray(), new SortDescription("ItemValue", ListSortDirection.Ascending), _resourceProvider, CultureInfo.CurrentCulture, _confirmationRequester,
                operationPerformer, _timeProvider, actingUser, _objectCreator, settingsDialogPresenter, server.Configuration, _uiThread,
                new DialogInputRequester(ShowDialog, InputKind.OpenFile), new DialogInputRequester(ShowDialog, InputKind.SaveFile), blacklistFile,
                provider.GetService<IBigListSubsetModifier<IAntispamBlacklistItem>>, new BlockingQueue<EditingViewModel<BlacklistItemEditDialogViewModel>>(),
                new AntispamExclusionItemsListImportPerformer<IAntispamBlacklistItem>(blacklistFile, _userNotifier, operationPerformer, _resourceProvider)));

            // Same wiring as the blacklist, with whitelist item types plus the AD object picker
            // and Active Directory access added to the arguments.
            var whitelistFile = new WhitelistFileToIdentifiableListReaderWriter(_serializerProvider, _timeProvider, _objectCreator, actingUser, _objectCreator, server.Configuration);
            var whitelist = new AntispamWhitelistViewModel(new AntispamWhitelistViewModelArguments(
                new ColumnDefinitions(new AntispamWhitelistPermanentColumnSettingsFactory(_resourceProvider).Create(), new AntispamWhitelistViewAspectSubsetDefaultValuesProvider(_objectCreator, columns).Build()).ToArray(), new SortDescription("ItemValue", ListSortDirection.Ascending), _resourceProvider, CultureInfo.CurrentCulture,
                provider.GetService<IBigListSubsetModifier<IAntispamWhitelistItem>>, _confirmationRequester, operationPerformer, _timeProvider, actingUser, _objectCreator,
                settingsDialogPresenter, _adObjectPicker, new BlockingQueue<EditingViewModel<WhitelistItemEditDialogViewModel>>(), server.Configuration,
                _activeDirectory, _uiThread, new DialogInputRequester(ShowDialog, InputKind.OpenFile), new DialogInputRequester(ShowDialog, InputKind.SaveFile),
                new AntispamExclusionItemsListImportPerformer<IAntispamWhitelistItem>(whitelistFile, _userNotifier, operationPerformer, _resourceProvider), whitelistFile));

            // Both DNS list view models share this one parameters instance and therefore its
            // validator.
            var dnsListParameters = new SubsetEditableListViewModelParameters(_validator);
            var antispamProtection = new AntispamProtectionViewModel(_resourceProvider, ksn, whitelist, blacklist, container)
            {
                CustomDNSBLList = new DnsListViewModel(dnsListParameters, _objectCreator),
                CustomSURBLList = new DnsListViewModel(dnsListParameters, _objectCreator)
            };
            // Subscribed before the lambda below, so the persistence configurator is notified
            // before the two lists run their load commands.
            pages.Loaded += persistence.NotifyLoaded;
            pages.Loaded += () =>
            {
                blacklist.LoadCommand.Execute(null);
                whitelist.LoadCommand.Execute(null);
            };
            // These targets precede the ones AddAntispamPages appends after this method returns.
            pages.LoadTargets.AddRange(new object[] { antispamProtection, ksn, container });
            return antispamProtection;
        }
    }
}
