/*
 * Base view model for an editable antispam exclusions list. Commands are routed through Modify or
 * Import. Each applies a change through the subset modifier, reloads the stored subset and hands a
 * version-stamped ShowItems call back to be run later. _listVersion is shared by all these paths.
 * Only the reload belonging to the latest change may replace Items, so a slower, older reload
 * cannot overwrite a newer one. Subclasses supply item and dialog view models, the equality rule,
 * the change-criticality rule, default field values, the dialog title and the export extension.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading;
	using System.Windows.Input;

	using global::Common.Configuration.BigListStorage;
	using global::Configuration.SecurityForExchange.Antispam.Engine;

	using Enterprise.Common;
	using Enterprise.Common.Collections;
	using Enterprise.Common.Localizing;
	using Enterprise.Common.Threading;
	using Enterprise.Configuration;
	using Enterprise.Ui.Mmc.Presentation.Commands;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;
	using Ui.Mmc.Implementation.Nodes.Protection.Model;

	public abstract class AntispamExclusionsViewModel<TAntispamExclusionsItem, TItemViewModel, TExclusionsItemSettingsViewModel, TSubset> : ViewModelBase
		where TAntispamExclusionsItem : class, IAntispamExclusionsItem
		where TItemViewModel : AntispamExclusionsItemViewModel<TAntispamExclusionsItem>
		where TExclusionsItemSettingsViewModel : ExclusionsItemEditDialogViewModel<TAntispamExclusionsItem>
		where TSubset : IBigListSubset<TAntispamExclusionsItem>
	{
		private readonly AntispamExclusionsViewModelArguments<TAntispamExclusionsItem, TExclusionsItemSettingsViewModel> _arguments;
		private TItemViewModel _selectedItem;
		/// <summary>
		/// Bumped by each Modify and Import. For example, calls A and B leave it at 2, so A's later
		/// ShowItems(subset, 1) is ignored.
		/// </summary>
		private int _listVersion;

		protected AntispamExclusionsViewModel(AntispamExclusionsViewModelArguments<TAntispamExclusionsItem, TExclusionsItemSettingsViewModel> arguments)
		{
			_arguments = arguments;
			Items = new ObservableCollection<TItemViewModel>();
			// Loading goes through Modify with Actions.DoNothing, so it takes the same
			// version-stamped reload-and-show path as a real change.
			LoadCommand = new CommandSkeleton(() => Modify(Actions.DoNothing));
			AddCommand = new CommandSkeleton(() => AddExclusionsItem(Actions.DoNothing));
			EditCommand = new CommandSkeleton(() => EditExclusionsItem(SelectedItem), () => SelectedItem != null);
			// Edit and Delete can run only while an item is selected. ShowItems clears the
			// selection after each reload.
			DeleteCommand = new CommandSkeleton(DeleteSelectedItem, () => SelectedItem != null);
			ImportCommand = new CommandSkeleton(Import);
			ExportCommand = new CommandSkeleton(Export);
		}

		#region Properties

		public ObservableCollection<TItemViewModel> Items { get; }

		public TItemViewModel SelectedItem
		{
			get
			{
				return _selectedItem;
			}

			set
			{
				_selectedItem = value;
				OnThisPropertyChanged();
			}
		}

		public ICommand LoadCommand { get; }

		public ICommand AddCommand { get; }

		public ICommand EditCommand { get; }

		public ICommand DeleteCommand { get; }

		public ICommand ImportCommand { get; }

		public ICommand ExportCommand { get; }

		#endregion

		protected abstract TItemViewModel CreateItemViewModel(TAntispamExclusionsItem item);

		protected abstract TExclusionsItemSettingsViewModel CreateSettingsViewModel(TItemViewModel itemViewModel);

		protected abstract IModelCriticalChangesQualifier<TAntispamExclusionsItem> CreateAntispamExclusionsItemCriticalChangesQualifier(TAntispamExclusionsItem model);

		protected abstract string GetExportFileExtension();

		protected abstract string GetEditDialogTitle();

		protected abstract IEqualityComparer<TAntispamExclusionsItem> CreateEqualityComparer();

		protected abstract void InitializeListItem(TAntispamExclusionsItem item);

		/// <summary>
		/// Order matters here. A fresh Guid Id and empty value and comment come first, then the
		/// subclass defaults, then the caller's initializer, so each step can override the one
		/// before it. The item is stored only if the dialog is accepted.
		/// </summary>
		protected void AddExclusionsItem(Action<TAntispamExclusionsItem> initialize)
		{
			var item = _arguments.ObjectCreator.CreateObject<TAntispamExclusionsItem>();
			item.Id = Guid.NewGuid().ToString();
			item.ItemValue = string.Empty;
			item.Comment = string.Empty;
			InitializeListItem(item);
			initialize(item);
			if (EditItem(item))
			{
				Modify(modifier => modifier.AddItems(item.Yield()));
			}
		}

		/// <summary>
		/// Snapshots the models currently shown. The item being edited is left out by Id so it does
		/// not clash with itself. Passing null, as Import does, checks against every item.
		/// </summary>
		protected IUniqueValueValidator<TAntispamExclusionsItem> GetExclusionsUniqueValueValidator(TAntispamExclusionsItem editedItem)
		{
			return new UniqueValueValidatorForItemsList<TAntispamExclusionsItem>(
				Items.Select(itemViewModel => itemViewModel.Model).Where(item => editedItem == null || item.Id != editedItem.Id).ToList(),
				CreateEqualityComparer());
		}

		private void EditExclusionsItem(TItemViewModel itemViewModel)
		{
			var original = itemViewModel.Model;
			// The dialog edits a clone, so cancelling leaves the displayed model untouched.
			var item = _arguments.ObjectCreator.CloneObject(original);
			if (!EditItem(item))
			{
				return;
			}
			// A critical change stores the item as a new entry: it gets a new Id, and the old
			// entry is deleted and the new one added in one Modify. Other changes update the item
			// in place under its existing Id.
			if (CreateAntispamExclusionsItemCriticalChangesQualifier(original).DoesModelCriticalyChanged(item))
			{
				item.Id = Guid.NewGuid().ToString();
				Modify(modifier =>
				{
					modifier.DeleteItems(original.Id.Yield());
					modifier.AddItems(item.Yield());
				});
			}
			else
			{
				Modify(modifier => modifier.UpdateItems(item.Yield()));
			}
		}

		private bool EditItem(TAntispamExclusionsItem item)
		{
			// The item is wrapped in an item view model and then a settings view model for the
			// dialog. Its modification time and user are stamped only when the dialog returns
			// true.
			var settings = CreateSettingsViewModel(CreateItemViewModel(item));
			if (!_arguments.ExclusionsSettingsDialogPresenter.ShowSettings(GetEditDialogTitle(), settings, _arguments.ExclusionsItemEditStartedEvents))
			{
				return false;
			}
			item.ModificationDateTimeUtc = _arguments.CurrentTimeProvider.GetCurrentUtcTime();
			item.ModifiedByUser = _arguments.ActingUserDisplayName;
			return true;
		}

		private void DeleteSelectedItem()
		{
			// The Id is read now, not when the confirmation callback runs. By then a reload may
			// have set SelectedItem to null.
			var deleted = SelectedItem.Model.Id;
			_arguments.ConfirmationRequester.RequestConfirmation(_arguments.ResourceProvider.GetString_AntispamExclusions_DeleteConfirmation(),
				() => Modify(modifier => modifier.DeleteItems(deleted.Yield())));
		}

		private void Import()
		{
			var extension = GetExportFileExtension();
			// Both .txt and the subclass extension are accepted. The uniqueness validator is built
			// when the file is chosen, from the items shown at that moment.
			_arguments.ImportingFilePathProvider.RequestFilePath(null, "*.txt;*." + extension, filePath =>
				_arguments.ImportPerformer.Import(filePath, GetExclusionsUniqueValueValidator(null), (items, operationTracker) =>
				{
					// Unlike Modify, the version is bumped after the items are written. The
					// refresh is queued through UiJobExecuter, not returned as a continuation.
					_arguments.GetAntispamExclusionsModifier().AddItems(items);
					var version = Interlocked.Increment(ref _listVersion);
					var subset = _arguments.ConfigurationManager.Load<TSubset>();
					_arguments.UiJobExecuter.Add(() => ShowItems(subset, version));
				}));
		}

		private void Export()
		{
			var extension = GetExportFileExtension();
			// Suggests "list." plus the subclass extension as the default file name, and filters
			// on that extension only.
			_arguments.ExportingFilePathProvider.RequestFilePath("list." + extension, "*." + extension, filePath =>
				_arguments.TrackableAsyncOperationPerformer.Execute(_arguments.ResourceProvider.GetString_BlackWhiteLists_Exporting(),
					() => _arguments.ExportPerformer.WriteToFile(filePath)));
		}

		private void Modify(Action<IBigListSubsetModifier<TAntispamExclusionsItem>> modify)
		{
			// The version is taken before the work starts. The work delegate applies the change,
			// loads the subset and returns the ShowItems call as a continuation for the performer
			// to run.
			var version = Interlocked.Increment(ref _listVersion);
			_arguments.TrackableAsyncOperationPerformer.Execute(new Enterprise.Ui.Mmc.Presentation.AsyncOperations.AsyncOperation(GetEditDialogTitle(), operationTracker =>
			{
				modify(_arguments.GetAntispamExclusionsModifier());
				var subset = _arguments.ConfigurationManager.Load<TSubset>();
				return () => ShowItems(subset, version);
			}));
		}

		private void ShowItems(TSubset subset, int version)
		{
			// A stale reload is dropped silently: a newer Modify or Import has already bumped the
			// version.
			if (version != _listVersion)
			{
				return;
			}
			Items.ReplaceContentWithRange(subset.Items.Select(CreateItemViewModel).ToList());
			SelectedItem = null;
		}
	}
}
