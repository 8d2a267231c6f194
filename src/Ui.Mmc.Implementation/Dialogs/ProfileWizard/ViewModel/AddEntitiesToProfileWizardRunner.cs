/*
 * Assembles and runs a two-page wizard in which the user picks servers to add to a profile and
 * then confirms. The constructor loads candidate servers from configuration, builds the picker and
 * confirmation view models, and wires them into a navigation view model that asks for confirmation
 * on cancel. It then hosts the view in a cancelable form. On submit, the command snapshots the
 * picked names when the operation starts and hands each name to the caller's callback on the
 * synchronization context. RunWizard shows the dialog modally, while RunWizardNonBlocking posts
 * Show to the context.
 */
using BackupServices.ClientFacade.Common;
using ClusterAwareness.Interfaces;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.InputServices;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    public sealed class AddEntitiesToProfileWizardRunner {
        private readonly ISynchronizationContext _context;
        private readonly CancelableWindowsFormHostingWpfView _wizardHosting;
        private readonly UserConfirmationViewModel _confirmationViewModel;
        private readonly IDialogPresenter _dialogPresenter;

        internal AddEntitiesToProfileWizardRunner(AddEntitiesToProfileWizardRunnerParameters addEntitiesToProfileWizardRunnerParameters) {
            this._context = addEntitiesToProfileWizardRunnerParameters.Context;
            // The localized title includes the profile name. It is reused for the hosting form and
            // for the user notifier.
            var wizardTitle = addEntitiesToProfileWizardRunnerParameters.ResourceProvider.GetString_Profile_WizardAddingServerToProfile(addEntitiesToProfileWizardRunnerParameters.ProfileDisplayName);
            this._wizardHosting = new CancelableWindowsFormHostingWpfView(wizardTitle);

            // Candidates are sorted by display name once, here. ListPickableEntries is lazy and is
            // enumerated only by this ToList.
            this.MembersPickerViewModel = new ProfileMembersPickerViewModel(
                ListPickableEntries(addEntitiesToProfileWizardRunnerParameters.ConfigurationManager).OrderBy(entry => entry.DisplayName).ToList(),
                addEntitiesToProfileWizardRunnerParameters.ResourceProvider);
            var submitCommand = this.CreateSubmitCommand(
                addEntitiesToProfileWizardRunnerParameters.AddEntityToProfile,
                addEntitiesToProfileWizardRunnerParameters.Executor,
                addEntitiesToProfileWizardRunnerParameters.ResourceProvider);
            // The submit command is handed to the confirmation page, which is the second and last
            // page of the wizard.
            this._confirmationViewModel = new UserConfirmationViewModel(submitCommand, addEntitiesToProfileWizardRunnerParameters.HelpPresenter);

            // The final lambda reports whether any server is in the picked list. The cancel
            // confirmation uses it as its condition.
            this.NavigationWindowViewModel = new NavigationWindowViewModelWithCancelConfirmation(
                new NavigationWindowViewModelArguments(
                    new UserNotifier(addEntitiesToProfileWizardRunnerParameters.DialogPresenter, wizardTitle),
                    this._wizardHosting.DialogCloser,
                    new WizardPageDescriptor[] {
                        new WizardPageDescriptor(
                            this.MembersPickerViewModel,
                            () => new View.ProfileMembersPicker { DataContext = this.MembersPickerViewModel }),
                        new WizardPageDescriptor(
                            this._confirmationViewModel,
                            () => new View.UserConfirmation { DataContext = this._confirmationViewModel }),
                    },
                    addEntitiesToProfileWizardRunnerParameters.HelpExecutor,
                    addEntitiesToProfileWizardRunnerParameters.ResourceProvider,
                    addEntitiesToProfileWizardRunnerParameters.Logger
                    ),
                addEntitiesToProfileWizardRunnerParameters.ResourceProvider.GetString_Profile_WizardCancellingConfirmation(),
                new SilentableConfirmationRequester(addEntitiesToProfileWizardRunnerParameters.DialogPresenter, addEntitiesToProfileWizardRunnerParameters.ResourceProvider),
                () => MembersPickerViewModel.PickedEntries.Any());

            // The first page is selected before the view is created and the hosting is
            // initialized, so the hosted view starts on the picker page.
            this.NavigationWindowViewModel.MoveToFirstPage();

            var wizardUserControl = new View.AddEntitiesToProfileWizardView { DataContext = this.NavigationWindowViewModel };
            this._wizardHosting.Initialize(wizardUserControl, this.NavigationWindowViewModel);
            this._dialogPresenter = addEntitiesToProfileWizardRunnerParameters.DialogPresenter;
        }

        public ProfileMembersPickerViewModel MembersPickerViewModel { get; }

        public NavigationWindowViewModel NavigationWindowViewModel { get; }

        public void RunWizard() {
            // Blocks until the dialog closes.
            this._dialogPresenter.ShowDialog(this._wizardHosting);
        }

        public void RunWizardNonBlocking() {
            // Posts Show to the synchronization context and returns at once, so the caller is not
            // blocked while the wizard opens.
            this._context.Post(this._wizardHosting.Show);
        }

        /// <summary>
        /// Installations are grouped into one entry per server or cluster name. A group is dropped
        /// if any existing profile already contains that name, so a server that is already in some
        /// profile is never offered.
        /// </summary>
        private static IEnumerable<PickableEntryViewModel> ListPickableEntries(IConfigurationManager configurationManager) {
            var profileList = configurationManager.Load<IProfilesListSubset>().Profiles;
            var productsList = configurationManager.Load<IServerProductInstallationList3>();

            return productsList.LocalSubsets
                .GroupBy(productOnServer => new ServerProductGrouping(productOnServer))
                .Where(productGroup => !profileList.Any(profile => profile.ContainsServer(productGroup.Key.Name)))
                .Select(productGroup => productGroup.Key.ToPickableEntryViewModel(productGroup));
        }

        private IAsyncCommandExecuter CreateSubmitCommand(
            Action<string> entityProvidedContinuation,
            ITrackableAsyncOperationPerformer executor,
            IResourceProvider resourceProvider) {
            // Starts empty and is replaced with the picked names each time the operation starts.
            // The worker lambda captures the variable, not the array, so it reads the latest
            // snapshot.
            var pickedEntriesNames = new string[0];

            var command = executor.CreateAsyncCommandExecutor(
                resourceProvider.GetString_Profile_AddingServersToProfile(),
                operationTracker => {
                    // ShouldStop is checked before each name. After a stop, names already sent
                    // stay applied and the rest are skipped.
                    pickedEntriesNames.ForEach(entryName => {
                        if (operationTracker.ShouldStop) {
                            return;
                        }
                        this._context.Send(
                            () => entityProvidedContinuation(entryName));
                    });
                    return Actions.DoNothing;
                },
                this._context);

                // The snapshot is taken when the operation starts, so the worker iterates a fixed
                // array rather than the observable collection the user can still change.
                command.OperationStarted += () =>
                    pickedEntriesNames = MembersPickerViewModel.PickedEntries
                        .Select(entry => entry.Name)
                        .ToArray();

            return command;
        }

        /// <summary>
        /// GroupBy key. Name is the cluster name for clustered installations and the server FQDN
        /// otherwise, and names are compared ignoring case, so installations on the same cluster or
        /// host collapse into one entry. GetHashCode uses the same case-insensitive comparer, which
        /// keeps hashing consistent with Equals.
        /// </summary>
        private class ServerProductGrouping : IEquatable<ServerProductGrouping> {
            private readonly IServerProductInstallation3 _productInstallation;

            public ServerProductGrouping(IServerProductInstallation3 productInstallation) {
                _productInstallation = productInstallation;
            }

            public string Name {
                get {
                    if (_productInstallation.ClusterType.IsClustered()) {
                        return _productInstallation.ClusterName;
                    }
                    else {
                        return _productInstallation.ServerFqdn;
                    }
                }
            }

            /// <summary>
            /// entries are all installations in the group. Name becomes the entry's Name, which is
            /// the value later handed to the callback.
            /// </summary>
            public PickableEntryViewModel ToPickableEntryViewModel(IEnumerable<IServerProductInstallation3> entries) {
                return new PickableEntryViewModel(Name, MakeDisplayName(entries));
            }

            public bool Equals(ServerProductGrouping other) {
                return other != null && Name.Equals(other.Name, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object obj) {
                return this.Equals(obj as ServerProductGrouping);
            }

            public override int GetHashCode() {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
            }

            /// <summary>
            /// The display name comes from the key's installation. Example: a standalone a.corp
            /// shows as a.corp, and a Microsoft cluster C1 with nodes b.corp and a.corp shows as
            /// C1(a.corp, b.corp), with the nodes sorted. Any other cluster type throws
            /// InvalidEnumValueException while the constructor builds the list.
            /// </summary>
            private string MakeDisplayName(IEnumerable<IServerProductInstallation3> entries) {
                switch (_productInstallation.ClusterType) {
                    case ClusterType.Standalone:
                        return _productInstallation.ServerFqdn;
                    case ClusterType.MicrosoftCluster:
                        return string.Format(
                            "{0}({1})",
                            _productInstallation.ClusterName,
                            entries.Select(entry => entry.ServerFqdn)
                                .OrderBy(serverDisplayName => serverDisplayName)
                                    .JoinToString(", "));
                    default:
                        throw new InvalidEnumValueException(_productInstallation.ClusterType);
                }
            }
        }
    }
}
