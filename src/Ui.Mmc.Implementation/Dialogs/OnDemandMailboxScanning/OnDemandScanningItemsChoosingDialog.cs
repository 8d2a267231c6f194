/*
 * Lets the user edit the mailboxes and public folders chosen for on-demand scanning. ChooseItems
 * copies ObjectsToScan from the settings container into a local list, wraps each object in an item
 * view model and shows an editing dialog; only OK writes the edited list back to the container.
 * Mailboxes come from an AD user picker. Public folders come from a second dialog, which loads all
 * folder paths, offers only their root folders as check boxes and expands each checked root back
 * to every loaded path beneath it.
 */
namespace Ui.Mmc.Implementation.Dialogs.OnDemandMailboxScanning
{
    using System.Linq;
    using System.Windows.Forms;

    using global::Configuration.SecurityForExchange.Antivirus;

    using Enterprise.Common;
    using Enterprise.Common.Interop.Interfaces;
    using Enterprise.Configuration;
    using Enterprise.Ui.Mmc;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;
    using Enterprise.Ui.Mmc.Presentation.Dialogs;
    using Enterprise.Common.Collections;
    using Enterprise.Ui.Mmc.Presentation.Commands;
    using System.Collections.Generic;
    using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
    using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;
    using Enterprise.Common.Ui;
    using Enterprise.Common.Localizing;
    using Enterprise.Common.ExtensionAlgorithms;

    public class OnDemandScanningItemsChoosingDialog
    {
        private readonly IResourceProvider _resourceProvider;

        private readonly IHelpExecuter _helpExecuter;

        private readonly IAdObjectPicker _adObjectPicker;

        private readonly IObjectCreator _objectCreator;

        private readonly PublicFolderChoosingDialog _folderChoosingDialog;

        private readonly IDialogPresenter _dialogPresenter;

        private readonly OnDemandScanningSettingsContainer _onDemandScanSettingsContainer;

        /// <summary>
        /// Local snapshot of ObjectsToScan that the items view model is built from. It is refilled
        /// in place, never replaced.
        /// </summary>
        private readonly IList<IOnDemandMailboxScanningObject> _originalItems = new List<IOnDemandMailboxScanningObject>();

        public OnDemandScanningItemsChoosingDialog(
            IResourceProvider resourceProvider,
            IDialogPresenter dialogPresenter,
            IHelpExecuter helpExecuter,
            IAdObjectPicker adObjectPicker,
            IObjectCreator objectCreator,
            PublicFolderChoosingDialog folderChoosingDialog,
            OnDemandScanningSettingsContainer onDemandScanSettingsContainer)
        {
            _resourceProvider = resourceProvider;

            _dialogPresenter = dialogPresenter;

            _helpExecuter = helpExecuter;

            _adObjectPicker = adObjectPicker;

            _objectCreator = objectCreator;

            _folderChoosingDialog = folderChoosingDialog;

            _onDemandScanSettingsContainer = onDemandScanSettingsContainer;

            // Every SettingsUpdated event refills the snapshot. The handler is attached through
            // Weak.Action rather than as a direct delegate.
            onDemandScanSettingsContainer.SettingsUpdated += Weak.Action(RefreshItemsList);
        }

        public void ChooseItems()
        {
            // Refreshing here means the dialog shows the container's current objects even if no
            // update event has fired since construction.
            RefreshItemsList();

            // The view model is disposed after the dialog closes, which also disposes its delete
            // command.
            using (var viewModel = new OnDemandScanningItemsViewModel(_originalItems, _adObjectPicker, _objectCreator, _folderChoosingDialog))
            {
                var view = new OnDemandScanningItemsView { DataContext = viewModel };

                using (var dialog = new EditingDialog(_resourceProvider.GetString_OnDemandMailBoxScan_ItemChoosingDialogTitle(), view, _helpExecuter))
                {
                    // Cancelling leaves ObjectsToScan untouched, because edits made in the dialog
                    // exist only in the view model.
                    if (_dialogPresenter.ShowDialog(dialog) == DialogResult.OK)
                    {
                        // On OK, the container's list is replaced with the dialog's objects in
                        // displayed order. Entries that were kept are the same objects that were
                        // loaded; added ones come from IObjectCreator.
                        _onDemandScanSettingsContainer.OnDemandMailboxScanningSubset.ObjectsToScan.ReplaceContentWithRange(viewModel.Items.Select(item => item.ScanningItem));
                    }
                }
            }
        }

        private void RefreshItemsList()
        {
            _originalItems.ReplaceContentWithRange(_onDemandScanSettingsContainer.OnDemandMailboxScanningSubset.ObjectsToScan);
        }
    }

    /// <summary>
    /// Path helpers that group backslash-separated public folder paths by their first segment.
    /// </summary>
    internal static class OnDemandScanningItemsHelper
    {
        /// <summary>
        /// For example, "\Sales\Q1", "\Sales" and "\HR" give "\Sales" and "\HR". Distinct uses the
        /// default comparer, so roots that differ only in case stay separate.
        /// </summary>
        public static string[] GetRootItems(this IEnumerable<string> items)
        {
            return items.Select(ExtractRootPath).Distinct().ToArray();
        }

        /// <summary>
        /// Keeps every path whose root matches one of rootItems, ignoring case. Roots ["\Sales"]
        /// with paths ["\Sales", "\sales\Q1", "\HR"] give "\Sales" and "\sales\Q1", in the order of
        /// allItems.
        /// </summary>
        public static string[] GetRootItemsWithSubfolders(string[] rootItems, IEnumerable<string> allItems)
        {
            return allItems.Where(item => rootItems.Any(rootItem => ExtractRootPath(item).EqualsIgnoreCase(rootItem))).ToArray();
        }

        /// <summary>
        /// The first character is skipped when searching, so a leading separator stays in the root.
        /// "\Sales\Q1" finds the next '\' at index 6 and returns "\Sales"; "\Sales" has no further
        /// separator and is returned whole.
        /// </summary>
        private static string ExtractRootPath(string path)
        {
            return path.TrimStart('\\').Contains('\\') ? path.Substring(0, path.IndexOf('\\', 1)) : path;
        }
    }

    public sealed class OnDemandScanningItemsViewModel : System.IDisposable
    {
        private readonly IObjectCreator _objectCreator;

        public OnDemandScanningItemsViewModel(
            IEnumerable<IOnDemandMailboxScanningObject> originalItems,
            IAdObjectPicker adObjectPicker,
            IObjectCreator objectCreator,
            PublicFolderChoosingDialog folderChoosingDialog)
        {
            _objectCreator = objectCreator;

            // Picked users are added in name order, and AddUser skips any whose principal name is
            // already listed.
            AddMailBoxCommand = new CommandSkeleton(() =>
            {
                adObjectPicker
                    .PickAdUsers()
                    .OrderBy(user => user.Name)
                    .ForEach(item => AddUser(item.Name, item.UserPrincipalName, item.GetGuid()));
            });

            AddPublicFoldersCommand = new CommandSkeleton(() => ChoosePublicFolders(folderChoosingDialog));

            // The command parameter is the set of selected items. With a null or empty selection,
            // CanExecute is false.
            DeleteItemCommand = new RelayCommand(commandParam => GetSelectedItems(commandParam).ForEach(item => Items.Remove(item)), commandParam => GetSelectedItems(commandParam).Any());

            Items = CreateItemsViewModels(originalItems);
        }

        public CommandSkeleton AddMailBoxCommand { get; set; }

        public CommandSkeleton AddPublicFoldersCommand { get; set; }

        public RelayCommand DeleteItemCommand { get; }

        public System.Collections.ObjectModel.ObservableCollection<OnDemandScanningItemViewModel> Items { get; }

        public void Dispose()
        {
            DeleteItemCommand.Dispose();
        }

        /// <summary>
        /// The folder dialog enumerates chosenFolders while building its view model, before
        /// AddFolders changes Items. Cancelling leaves Items unchanged.
        /// </summary>
        private void ChoosePublicFolders(PublicFolderChoosingDialog folderChoosingDialog)
        {
            var chosenFolders = Items.Where(item => !item.ScanningItem.IsMailbox).Select(item => item.ScanningItem.PublicFolderPath);

            var result = folderChoosingDialog.ChooseFolders(chosenFolders);

            if (result.DialogResult != DialogResult.OK)
            {
                return;
            }

            AddFolders(result.ChosenFolders.OrderBy(item => item).ToArray());
        }

        /// <summary>
        /// Duplicates are found by an exact, case-sensitive match against every item's Value, which
        /// holds UserName for mailboxes.
        /// </summary>
        private void AddUser(string displayName, string userPrincipalName, System.Guid userGuid)
        {
            if (Items.Any(item => item.Value == userPrincipalName))
            {
                return;
            }

            // Mailbox entries carry the principal name and GUID and leave the folder path unset.
            var userToScan = _objectCreator.CreateObject<global::Configuration.SecurityForExchange.Antivirus.IOnDemandMailboxScanningObject>();
            userToScan.IsMailbox = true;
            userToScan.UserName = userPrincipalName;
            userToScan.UserGuid = userGuid;

            Items.Add(new OnDemandScanningItemViewModel(userToScan));
        }

        /// <summary>
        /// Folder selection is all-or-nothing: every folder item is removed, then the new set is
        /// appended after the mailboxes. The dialog's result therefore fully defines the folder
        /// entries.
        /// </summary>
        private void AddFolders(string[] folders)
        {
            var itemsToRemove = Items.Where(item => !item.ScanningItem.IsMailbox).ToArray();

            Items.RemoveRange(itemsToRemove);

            folders.ForEach(AddFolder);
        }

        private void AddFolder(string folder)
        {
            var folderToScan = _objectCreator.CreateObject<global::Configuration.SecurityForExchange.Antivirus.IOnDemandMailboxScanningObject>();
            folderToScan.IsMailbox = false;
            folderToScan.PublicFolderPath = folder;

            Items.Add(new OnDemandScanningItemViewModel(folderToScan));
        }

        private static OnDemandScanningItemViewModel[] GetSelectedItems(object commandParameter)
        {
            // A non-null parameter must be an enumerable of item view models. ToArray takes a
            // snapshot, so the removal loop walks a fixed copy.
            return commandParameter == null ? new OnDemandScanningItemViewModel[0] : ((System.Collections.IEnumerable)commandParameter).Cast<OnDemandScanningItemViewModel>().ToArray();
        }

        private System.Collections.ObjectModel.ObservableCollection<OnDemandScanningItemViewModel> CreateItemsViewModels(
            IEnumerable<IOnDemandMailboxScanningObject> objectsToScan)
        {
            // Folders sort before mailboxes because false orders before true. Ties are then broken
            // by UserName and then by PublicFolderPath.
            return new System.Collections.ObjectModel.ObservableCollection<OnDemandScanningItemViewModel>(
                objectsToScan.OrderBy(objectToScan => objectToScan.IsMailbox)
                    .ThenBy(objectToScan => objectToScan.UserName)
                    .ThenBy(objectToScan => objectToScan.PublicFolderPath)
                    .Select(objectToScan => new OnDemandScanningItemViewModel(objectToScan)));
        }
    }

    /// <summary>
    /// Value and Type are fixed at construction from IsMailbox: UserName for mailboxes,
    /// PublicFolderPath for folders.
    /// </summary>
    public class OnDemandScanningItemViewModel
    {
        public OnDemandScanningItemViewModel(IOnDemandMailboxScanningObject objectToScan)
        {
            ScanningItem = objectToScan;

            Value = objectToScan.IsMailbox ? ScanningItem.UserName : ScanningItem.PublicFolderPath;

            Type = objectToScan.IsMailbox ? OnDemandScanningItemType.UserMailbox : OnDemandScanningItemType.PublicFolder;
        }

        public OnDemandScanningItemType Type { get; private set; }

        public string Value { get; private set; }

        public IOnDemandMailboxScanningObject ScanningItem { get; }
    }

    /// <summary>
    /// The items dialog reads and rewrites ObjectsToScan through this subset, and listens to this
    /// container's SettingsUpdated event.
    /// </summary>
    public class OnDemandScanningSettingsContainer : SettingsContainer
    {
        public IOnDemandMailboxScanningSubset OnDemandMailboxScanningSubset { get; set; }
    }

    public class PublicFolderChoosingDialog
    {
        private readonly IHelpExecuter _helpExecutor;

        private readonly IDialogPresenter _dialogPresenter;

        private readonly IResourceProvider _resourceProvider;

        private readonly IConfigurationManager _configurationManager;

        private readonly ITrackableAsyncOperationPerformer _asyncOperationPerformer;

        /// <summary>
        /// All folder paths from the last load, refilled in place on each ChooseFolders call.
        /// </summary>
        private readonly IList<string> _originalFolders = new List<string>();

        public PublicFolderChoosingDialog(
            IHelpExecuter helpExecutor,
            IDialogPresenter dialogPresenter,
            IResourceProvider resourceProvider,
            IConfigurationManager configurationManager,
            ITrackableAsyncOperationPerformer asyncOperationPerformer)
        {
            _helpExecutor = helpExecutor;

            _dialogPresenter = dialogPresenter;

            _resourceProvider = resourceProvider;

            _configurationManager = configurationManager;

            _asyncOperationPerformer = asyncOperationPerformer;
        }

        public PublicFolderChoosingDialogResult ChooseFolders(
            IEnumerable<string> alreadyChosenFolders)
        {
            // The paths are reloaded on every call, so the offered roots reflect the configuration
            // at the time the dialog opens.
            UpdatePublicFolders();

            // Only root folders are offered. A root is pre-checked when alreadyChosenFolders
            // contains it, ignoring case, so a chosen subfolder alone does not check its root.
            var viewModel = new PublicFolderChoosingViewModel(OnDemandScanningItemsHelper.GetRootItems(_originalFolders), alreadyChosenFolders);
            var view = new PublicFolderChoosingView { DataContext = viewModel };

            using (var dialog = new EditingDialog(_resourceProvider.GetString_OnDemandMailBoxScan_FoldersChoosingDialogTitle(), view, _helpExecutor))
            {
                // Checked captions are expanded even when the dialog is cancelled, so callers must
                // check DialogResult before using ChosenFolders. Checking "\Sales" returns
                // "\Sales" and "\Sales\Q1" if both were loaded.
                return new PublicFolderChoosingDialogResult(
                    _dialogPresenter.ShowDialog(dialog),
                    OnDemandScanningItemsHelper.GetRootItemsWithSubfolders(viewModel.Items.Where(item => item.IsChecked).Select(item => item.LocalizedCaption).ToArray(), _originalFolders));
            }
        }

        private void UpdatePublicFolders()
        {
            // The load runs through the tracked async performer with a localized progress message
            // and is cancelled by aborting its thread. ChooseFolders reads _originalFolders right
            // after this call.
            _asyncOperationPerformer.Execute(
                _resourceProvider.GetString_OnDemandMailBoxScan_FoldersListLoading(),
                () =>
                    {
                        IOnDemandMailboxScanningPublicFolderPaths foldersPathes = _configurationManager.Load<IOnDemandMailboxScanningPublicFolderPaths>();

                        _originalFolders.ReplaceContentWithRange(foldersPathes.PublicFolderPaths);
                    },
                OperationCancellationMode.PreemptivelyByThreadAbortion);
        }
    }

    public class PublicFolderChoosingDialogResult
    {
        public PublicFolderChoosingDialogResult(DialogResult dialogResult, IEnumerable<string> chosenFolders)
        {
            DialogResult = dialogResult;

            ChosenFolders = chosenFolders;
        }

        public DialogResult DialogResult { get; }

        public IEnumerable<string> ChosenFolders { get; }
    }

    public class PublicFolderChoosingViewModel
    {
        public PublicFolderChoosingViewModel(IEnumerable<string> originalFolders, IEnumerable<string> alreadyChosenFolders)
        {
            // Each item gets a no-op check callback, and checked state is read later from
            // IsChecked.
            var items = originalFolders.Select(
                folder =>
                new CheckableItemViewModel(_ => Actions.DoNothing(), folder, alreadyChosenFolders.Contains(folder, System.StringComparison.OrdinalIgnoreCase)));

            Items = new System.Collections.ObjectModel.ObservableCollection<CheckableItemViewModel>(items);
        }

        public System.Collections.ObjectModel.ObservableCollection<CheckableItemViewModel> Items { get; set; }
    }
}
