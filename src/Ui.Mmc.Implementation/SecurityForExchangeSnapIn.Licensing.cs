/*
 * Builds the licensing, notifications and settings panes for a single server, and the licensing
 * and settings panes for a profile. Each pane gets a list of load targets that also goes into the
 * node's Tag; SetUpPane receives a load callback that loads those targets through a batch loader,
 * plus a save callback. Server panes use the server's loader and configuration, and the server's
 * profile centralization view model leads their target lists. Profile panes use the directory
 * loader and configuration with a centralization view model owned by the profile. The licensing
 * pane also fetches licensing status and reloads whenever licensing changes.
 */
using System;
using System.Linq;

using Common.Configuration.ExportImport;
using Common.Configuration.SubsetsInformation;
using Common.Emailing;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Notifications;
using Configuration.SecurityForExchange.Profiles;

using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Controls;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Controls.Logging.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Controls.Proxy;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs.KsnAgreement;
using Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor;
using Enterprise.Ui.Mmc.Presentation.InputServices;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using Ui.Mmc.Implementation.Controls.Configuration;
using Ui.Mmc.Implementation.Controls.Configuration.ViewModel;
using Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel;
using Ui.Mmc.Implementation.Nodes.Licensing.View;
using Ui.Mmc.Implementation.Nodes.Licensing.ViewModel;
using Ui.Mmc.Implementation.Nodes.Notifications.ViewModel;
using Ui.Mmc.Implementation.Nodes.Settings.ViewModel;

using ConfigurationViewModels = Ui.Mmc.Implementation.Configuration;

namespace Ui.Mmc.Implementation {
    public partial class SecurityForExchangeSnapIn
    {
        partial void AddLicensingNotificationsAndSettingsPanes(ServerNodes server)
        {
            // One provider per server name supplies both the licensing provider and the web
            // service tester.
            var provider = _providerFactory.GetProvider(server.Name);
            // The server's profile centralization view model leads the target lists of the
            // licensing and settings panes.
            var serverTargets = new object[] { server.ProfileCentralization };
            // A null profile name marks this as a server licensing pane.
            AddLicensingPane(server.Licensing, server.ProfileCentralization, provider.GetService<ILicensingProvider>(), server.Loader, null, serverTargets);
            AddNotificationsPane(server, provider.GetService<IExchangeWebServiceTester>());
            AddSettingsPane(server.Settings, server.ProfileCentralization, server.Loader, server.Configuration, server.Name, serverTargets);
        }

        partial void AddProfileLicensingAndSettingsPanes(ProfileNodes profile)
        {
            // Profile panes get a fresh centralization view model stating that the profile owns
            // the settings.
            var profileCentralization = new ConfigurationViewModels.ProfileCentralizationViewModel(
                new ProfileCentralizationEnvironment { State = ProfileCentralizationState.ProfileServer, OwningProfile = profile.Profile.Name });
            // Licensing is read through the first member server; a profile with no members gets a
            // null provider, and the licensing pane then skips the status query.
            var member = profile.Profile.Members.FirstOrDefault();
            var licensingProvider = member == null ? null : _providerFactory.GetProvider(member.ServerIdentity).GetService<ILicensingProvider>();
            // Profile panes load through the directory loader and have no shared targets, so each
            // pane's own view models are its only targets.
            AddLicensingPane(profile.Licensing, profileCentralization, licensingProvider, _activeDirectoryLoader, profile.Profile.Name, new object[0]);
            AddSettingsPane(profile.Settings, profileCentralization, _activeDirectoryLoader, _activeDirectoryConfiguration, profile.Profile.Name, new object[0]);
        }

        private void AddLicensingPane(ResultPaneNode node, ConfigurationViewModels.ProfileCentralizationViewModel profileCentralization, ILicensingProvider licensingProvider, BatchLoader loader, string profileName, object[] sharedTargets)
        {
            // Declared before assignment so the wizard page lambda below can capture it; C# does
            // not let a variable be used inside its own initializer.
            LicensingWithSubscriptionUiServices licensingUiServices = null;
            licensingUiServices = new LicensingWithSubscriptionUiServices(
                new DialogInputRequester(ShowDialog, InputKind.OpenFile),
                new SynchronousTrackableAsyncOperationPerformer(_messageBoxErrorPresenter),
                _userNotifier,
                _resourceProvider,
                licensingProvider,
                _confirmationRequester,
                _resourceProvider.GetString_Licensing_DeleteActiveKeyQuestion,
                _resourceProvider.GetString_Licensing_DeleteAdditionalKeyQuestion,
                new AddDataWizardPresenter<LicenseWizardViewModel>(
                    wizard => LicenseWizardPages.Create(wizard, licensingUiServices, licensingProvider, _resourceProvider, _helpPresenter, _jobExecuter, _uiThread),
                    ShowDialog,
                    new UserNotifier(_dialogPresenter, _productName),
                    new ComponentLogger<NavigationWindowViewModelEvents>(_logger)));
            // One user roles object is shared by the subscription view model and the administrator
            // check below.
            var roles = _activeDirectory.CreateUserRoles();
            var subscription = new SubscriptionLicensingViewModel(licensingUiServices, roles, _profileListNode, profileCentralization, node, _resourceProvider);
            // The administrator check is a delegate, so the role is read each time it is called
            // rather than once here.
            var baseLicenses = new LicensingViewModel(licensingUiServices, () => roles.IsProductAdministrator, _resourceProvider);
            var pane = new LicensingPaneViewModel(new AllLicensesWithSubscriptionViewModel(baseLicenses, subscription), profileCentralization, new ExchangeMailboxCountProvider(), _resourceProvider, profileName);
            // Shared targets come first, then the pane and subscription; the same array serves as
            // the Tag and as the load list.
            var targets = sharedTargets.Concat(new object[] { pane, subscription }).ToArray();
            node.Tag = targets;
            SetUpPane(node, pane, () =>
            {
                // Each target is loaded in array order; the status is then queried on the same
                // thread and applied to both license view models through _uiThread.Send.
                Array.ForEach(targets, loader.Load);
                // With no licensing provider, as for a profile without members, the status step is
                // skipped.
                if (licensingProvider != null)
                {
                    var status = licensingProvider.GetLicensingStatus();
                    _uiThread.Send(() =>
                    {
                        baseLicenses.UpdateLicensingStatus(status);
                        subscription.UpdateLicensingStatus(status);
                    });
                }
            }, Actions.DoNothing);
            // Any licensing change re-executes the node's load command.
            licensingUiServices.LicensingChanged += () => node.LoadCommand.Execute(null);
        }

        private void AddNotificationsPane(ServerNodes server, IExchangeWebServiceTester exchangeWebServiceTester)
        {
            // One template editor object fills both template editor parameters of the notification
            // list.
            var templateEditor = new DialogTemplateEditor(ShowDialog);
            var emailSending = new EmailSendingSettingsViewModel(
                new DialogInputRequester(ShowDialog, InputKind.UserName),
                _validator,
                new ExchangeWebServiceSettingsTester(exchangeWebServiceTester, new MessageBoxRemoteOperationTester(ShowMessageBox, _productName), _resourceProvider),
                server.ProfileCentralization);
            // Receives the loaded email sending settings after each load, for the configuration
            // warning view model.
            var emailConfiguration = new RenviliaEmailConfigurationProvider();
            // Default subsets are fetched by type and cast; a subset of another type makes the
            // cast throw.
            var notifications = new NotificationListViewModel(_resourceProvider, server.ProfileCentralization, templateEditor, templateEditor, emailSending,
                (INotificationListSubset5)_defaultSubsetProvider.GetDefaultSubset(typeof(INotificationListSubset5)),
                (IAntispamNotificationSubset)_defaultSubsetProvider.GetDefaultSubset(typeof(IAntispamNotificationSubset)),
                new EmailConfigurationWarningViewModel(emailConfiguration));
            // The same targets, including the shared centralization view model, are saved back
            // through the server loader.
            var targets = new object[] { server.ProfileCentralization, notifications, emailSending };
            server.Notifications.Tag = targets;
            SetUpPane(server.Notifications, notifications, () =>
            {
                Array.ForEach(targets, server.Loader.Load);
                // Copied only after the targets are loaded, so the warning sees the settings just
                // read.
                _uiThread.Send(() => emailConfiguration.EmailSendingSettings = emailSending.EmailSendingSettings);
            }, () => server.Loader.Save(targets));
        }

        private void AddSettingsPane(ResultPaneNode node, ConfigurationViewModels.ProfileCentralizationViewModel profileCentralization, BatchLoader loader, IConfigurationManager configuration, string profileName, object[] sharedTargets)
        {
            // Access control is loaded and saved through the directory loader, not through the
            // loader passed in.
            var accessControl = new AccessControlViewModel(_resourceProvider, _adObjectPicker, new TrackableAsyncOperationPerformer(_jobExecuter, _uiThread, _messageBoxErrorPresenter),
                _activeDirectory, _uiThread, _activeDirectory.CreateUserRoles(), _objectCreator, profileName);
            // One exporter object fills all four exporter roles of the export/import parameters.
            var exporter = new ConfigurationExporter(configuration, _serializerProvider);
            var exportImport = new ConfigurationExportImportViewModel(new ConfigurationExportImportViewModelParameters(
                new ExportSubsetsProvider(_resourceProvider, _helpExecuter, new SubsetDescriptionProvider(), _dialogPresenter),
                exporter,
                exporter,
                exporter,
                exporter,
                new DialogInputRequester(ShowDialog, InputKind.SaveFile),
                new DialogInputRequester(ShowDialog, InputKind.OpenFile),
                new SynchronousTrackableAsyncOperationPerformer(_messageBoxErrorPresenter),
                _resourceProvider,
                _resourceProvider.GetString_ImportExportConfiguration_FileFilter(),
                _resourceProvider.GetString_ImportExportConfiguration_DefaultFileName(),
                profileCentralization,
                new MessageBoxErrorViewModelPresenter(_userNotifier)));
            var ksn = new KsnSettingsViewModel(new KsnAgreementDialog(ShowDialog, _resourceProvider.GetString_KsnSettings_AgreementText()), new DialogInputRequester(ShowDialog, InputKind.Folder),
                _userNotifier, _helpPresenter, _resourceProvider);
            var logging = new LoggingViewModel<IRenviliaDeploymentInformation>();
            var logFolder = new LogFolderViewModel(new DialogInputRequester(ShowDialog, InputKind.Folder));
            var backup = new BackupConfigurationViewModel();
            var proxy = new ProxySettingViewModel();
            var settings = new SettingsPaneViewModel<IRenviliaDeploymentInformation>(accessControl, logging, logFolder, backup, exportImport, ksn, profileCentralization, proxy);
            // Access control and export/import are not in this list; access control is loaded and
            // saved separately below.
            var targets = sharedTargets.Concat(new object[] { logging, logFolder, backup, ksn, proxy }).ToArray();
            // The Tag lists the load targets plus access control.
            node.Tag = targets.Concat(new object[] { accessControl }).ToArray();
            // For a profile the passed loader is also the directory loader, so both steps go
            // through the same loader.
            SetUpPane(node, settings, () =>
            {
                Array.ForEach(targets, loader.Load);
                _activeDirectoryLoader.Load(accessControl);
            }, () =>
            {
                loader.Save(targets);
                _activeDirectoryLoader.Save(accessControl);
            });
        }

        /// <summary>
        /// Builds the three license wizard pages in order: add, load and result. Each page pairs
        /// its view model with a factory that creates the view only when called and binds it
        /// through DataContext.
        /// </summary>
        private static class LicenseWizardPages
        {
            public static WizardPageDescriptor[] Create(LicenseWizardViewModel wizard, ILicensingUiServices licensingUiServices, ILicensingProvider licensingProvider, IResourceProvider resourceProvider,
                IHelpPresenter helpPresenter, IJobExecuter backgroundJobExecuter, IUiJobExecuter uiJobExecuter)
            {
                var add = new LicenseAddViewModel(wizard, licensingUiServices, resourceProvider, helpPresenter);
                // The load page gets both the background job executer and the UI job executer,
                // along with the licensing provider.
                var load = new LicenseLoadViewModel(wizard, backgroundJobExecuter, uiJobExecuter, licensingProvider, resourceProvider);
                var result = new LicenseResultViewModel(resourceProvider, wizard);
                return new[]
                {
                    new WizardPageDescriptor(add, () => new LicenseAddView { DataContext = add }),
                    new WizardPageDescriptor(load, () => new LicenseLoadView { DataContext = load }),
                    new WizardPageDescriptor(result, () => new LicenseResultPane { DataContext = result })
                };
            }
        }
    }
}
