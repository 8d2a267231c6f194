/*
 * Keeps a filtered backup view's panes in step with its loading state. The constructor maps each
 * of three states to a reaction and subscribes to the view model's property changes. When
 * CurrentState changes, the matching reaction runs. Ready enables the navigator and page,
 * WaitingForData disables them, and Error fills and shows the error pane instead of the grid. The
 * same file holds the error-details view model and the consolidated-properties view model, which
 * build localized summaries from collection counts and sizes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using Enterprise.Common;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
	public sealed class BackupAspectUiStateManager
	{
		private readonly IResourceProvider _resourceProvider;
		/// <summary>
		/// Maps each view state to the method that reconfigures the view model for it. Only Ready,
		/// WaitingForData and Error have entries.
		/// </summary>
		private readonly Dictionary<BackupAspectViewState, Action<FilteredBackupDataViewModel>> _stateChangeReactions;

		public BackupAspectUiStateManager(FilteredBackupDataViewModel backupDataViewModel, IResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
			_stateChangeReactions = new Dictionary<BackupAspectViewState, Action<FilteredBackupDataViewModel>>
				{
					{ BackupAspectViewState.Ready, SwitchToNormalMode },
					{ BackupAspectViewState.WaitingForData, SwitchToDataWaitingMode },
					{ BackupAspectViewState.Error, SwitchToErrorMode }
				};

			// The handler is wrapped by Weak.Action rather than subscribed directly, so only the
			// wrapper's Invoke is attached to the event.
			Action<object, PropertyChangedEventArgs> handler = OnAspectPropertyChanged;
			backupDataViewModel.PropertyChanged += Weak.Action<object, PropertyChangedEventArgs>(handler).Invoke;
		}

		private static void SwitchToNormalMode(FilteredBackupDataViewModel aspect)
		{
			ShowErrorPane(aspect, false);
			aspect.PageNavigator.Enabled = true;
			aspect.CurrentPageData.ViewModel.Enabled = true;
		}

		/// <summary>
		/// Keeps the grid visible but disabled while data loads, so the user cannot page or act on
		/// stale rows.
		/// </summary>
		private static void SwitchToDataWaitingMode(FilteredBackupDataViewModel aspect)
		{
			ShowErrorPane(aspect, false);
			aspect.PageNavigator.Enabled = false;
			aspect.CurrentPageData.ViewModel.Enabled = false;
		}

		/// <summary>
		/// A HumanReadableException supplies its own message and hides the raw details. Any other
		/// exception gets the generic error-pane header and shows the full ToString() text as
		/// details.
		/// </summary>
		private void SwitchToErrorMode(FilteredBackupDataViewModel aspect)
		{
			var exception = aspect.CurrentState.GetException();

			var humanReadableException = exception as HumanReadableException;
			aspect.ErrorDetails.Message = humanReadableException != null
				? humanReadableException.Message
				: _resourceProvider.GetString_ErrorPane_Header();
			aspect.ErrorDetails.ExceptionDetails = exception.ToString();
			aspect.ErrorDetails.ShowExceptionDetails = humanReadableException == null;

			ShowErrorPane(aspect, true);
		}

		/// <summary>
		/// Grid, navigator, page and properties are always shown opposite to the error pane, so
		/// exactly one side is visible.
		/// </summary>
		private static void ShowErrorPane(FilteredBackupDataViewModel aspect, bool isVisible)
		{
			aspect.IsMainGridVisible = !isVisible;
			aspect.PageNavigator.Visible = !isVisible;
			aspect.CurrentPageData.ViewModel.Visible = !isVisible;
			aspect.ConsolidatedProperties.Visible = !isVisible;
			aspect.ErrorDetails.Visible = isVisible;
		}

		private void OnAspectPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes to any other property are ignored.
			if (e.PropertyName != "CurrentState")
				return;

			var aspect = (FilteredBackupDataViewModel) sender;
			// A state with no entry in the map throws KeyNotFoundException here.
			_stateChangeReactions[aspect.CurrentState](aspect);
		}
	}

	public class ErrorDetailsViewModel : ErrorViewModel
	{
		private bool _visible;

		public ErrorDetailsViewModel(ICommand refreshCommand)
		{
			RefreshCommand = refreshCommand;
			// The lambda reads ExceptionDetails when the command runs, so it copies whatever
			// SwitchToErrorMode last stored.
			CopyCommand = new CommandSkeleton(_ => Enterprise.Ui.Mmc.Presentation.Helpers.ClipboardHelpers.SetTextReliably(ExceptionDetails));
		}

		public ICommand CopyCommand { get; private set; }

		public ICommand RefreshCommand { get; private set; }

		public bool Visible
		{
			get { return _visible; }
			set
			{
				// Raises the change notification on every set, even when the value is unchanged.
				_visible = value;
				InvokePropertyChanged(() => Visible);
			}
		}
	}

	public sealed class ConsolidatedPropertiesViewModel : HideableAndDisableableViewModel
	{
		private readonly IFormatProvider _regionalSettingsProvider;
		private readonly IResourceProvider _resourceProvider;
		private readonly IBytesSizeToStringFormatter _sizeFormatter;

		public ConsolidatedPropertiesViewModel(IBytesSizeToStringFormatter sizeFormatter, IResourceProvider resourceProvider,
			IFormatProvider regionalSettingsProvider)
		{
			_sizeFormatter = sizeFormatter;
			_resourceProvider = resourceProvider;
			_regionalSettingsProvider = regionalSettingsProvider;

			// Both summary strings are filled from an empty summary so they are never null before
			// the first SetData call.
			PredefinedFiltersProperties = DescribeCollectionSummary(
				(objectsCount, collectionSize)
					=> _resourceProvider.GetString_Backup_TotalSummaryTemplate(
					collectionSize,
					objectsCount), new BackupServices.ClientFacade.BriefCollectionSummary());
			CustomFiltersProperties = DescribeCollectionSummary(
				(objectsCount, collectionSize)
					=> _resourceProvider.GetString_Backup_ObjectsInFilterSummaryTemplate(
					collectionSize,
					objectsCount), new BackupServices.ClientFacade.BriefCollectionSummary());
		}

		/// <summary>
		/// Summary of predefined filters applied to the collection that is displayed currently on screen
		/// </summary>
		public string PredefinedFiltersProperties { get; private set; }

		/// <summary>
		/// Summary of custom filters applied to the collection that is displayed currently on screen
		/// </summary>
		public string CustomFiltersProperties { get; private set; }

		/// <summary>
		/// Indicates whether there is at least one custom filter that is being applied to the data currently on screen
		/// </summary>
		public bool IsCustomFiltersApplied { get; private set; }

		/// <summary>
		/// Updates the summary description of the collection that is currently displayed on screen
		/// </summary>
		/// <param name="collectionSummary">Summary of the requested collection</param>
		/// <param name="filteredSummary">Summary of the filtered collection that is actually displayed on screen.
		/// Value may be not provided, if requested collection does not apply to the criteria provided through concctete specifications</param>
		public void SetData(BackupServices.ClientFacade.BriefCollectionSummary collectionSummary, 
			BackupServices.ClientFacade.BriefCollectionSummary? filteredSummary)
		{
			// A missing filtered summary means no custom filter applies. The custom text is then
			// built from the default summary value.
			IsCustomFiltersApplied = filteredSummary.HasValue;
			PredefinedFiltersProperties = DescribeCollectionSummary(
				(objectsCount, collectionSize)
					=> _resourceProvider.GetString_Backup_TotalSummaryTemplate(
					collectionSize,
					objectsCount), collectionSummary);
			CustomFiltersProperties = DescribeCollectionSummary(
				(objectsCount, collectionSize)
					=> _resourceProvider.GetString_Backup_ObjectsInFilterSummaryTemplate(
					collectionSize,
					objectsCount), filteredSummary.GetValueOrDefault());

			// Runs once, after all three properties are assigned.
			OnPropertiesChanged();
		}

		/// <summary>
		/// The count is formatted with the regional settings and the size with the size formatter.
		/// The delegate receives (count, size). Both callers' lambdas pass these to the resource
		/// templates in swapped order, size first.
		/// </summary>
		private string DescribeCollectionSummary(Func<string, string, string> getDescription,
			BackupServices.ClientFacade.BriefCollectionSummary collectionSummary)
		{
			var sizeDescription = _sizeFormatter.ToString(collectionSummary.TotalSize);
			return getDescription(collectionSummary.ObjectCount.ToString(_regionalSettingsProvider), sizeDescription);
		}
	}
}
