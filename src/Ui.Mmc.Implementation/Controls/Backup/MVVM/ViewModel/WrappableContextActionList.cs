/*
 * Builds the context-menu action list for the quarantine grid and exposes individual actions by
 * their localized names. Each selection change in the grid rebuilds the list from the grid's
 * ContextMenuItems. The delete, properties and save-to-disk actions are placed first in a fixed
 * order, and a disabled placeholder stands in for any of them that is missing. Any remaining
 * supported actions follow. After each rebuild, change notifications are raised for Items and for
 * every named action and derived property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.Services;
using DomainModel=Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
	/// <summary>
	/// Context menu actions View Model
	/// </summary>
	public sealed class WrappableContextActionList : ViewModelBase
	{
		private readonly QuarantineGridViewModel _gridViewModel;
		private readonly IResourceProvider _resourceProvider;
		/// <summary>
		/// Holds the localized names of the actions that always lead the list. It is computed once
		/// in the constructor, so their order is fixed.
		/// </summary>
		private readonly string[] _predefinedCommands;

		private ICollection<DomainModel.CompositeAction> _items;

		public WrappableContextActionList(QuarantineGridViewModel gridViewModel, IResourceProvider resourceProvider)
		{
			AdvancedGuard.CheckValuesNotNull(new { gridViewModel, resourceProvider });

			_gridViewModel = gridViewModel;
			_resourceProvider = resourceProvider;
			_predefinedCommands = CreateCommandNames();

			// Items starts empty, so every named action is a placeholder until the first selection
			// change.
			_gridViewModel.CurrentSelectionChanged += _ => RepopulateSelf();
			Items = new List<DomainModel.CompositeAction>();
		}

		/// <summary>
		/// Top action list
		/// </summary>
		public ICollection<DomainModel.CompositeAction> Items
		{
			get { return _items; }
			private set
			{
				// RepopulateSelf always passes a new list, so this check only skips a repeated
				// assignment of the same instance.
				if (Equals(value, _items))
					return;

				_items = value;
				InvokePropertyChanged(() => Items);
			}
		}

		/// <summary>
		/// Delete action
		/// </summary>
		public DomainModel.CompositeAction DeleteObjectAction
		{
			get
			{
				return FindActionByName(_resourceProvider.GetString_Backup_DeleteObject());
			}
		}

		/// <summary>
		/// Properties action
		/// </summary>
		public DomainModel.CompositeAction ShowPropertiesAction
		{
			get
			{
				return FindActionByName(_resourceProvider.GetString_Common_Properties());
			}
		}

		/// <summary>
		/// "Send to recipients" action
		/// </summary>
		public DomainModel.CompositeAction SendToRecipientsAction
		{
			get
			{
				return FindActionByName(_resourceProvider.GetString_Backup_SendObjectToRecipients());
			}
		}

		/// <summary>
		///  "Send to custom recipients" action
		/// </summary>
		public DomainModel.CompositeAction SendToCustomAddressesAction
		{
			get
			{
				return FindActionByName(_resourceProvider.GetString_Backup_SendToCustomAddresses());
			}
		}

		/// <summary>
		/// Calls "Save object to disk" command
		/// </summary>
		public DomainModel.CompositeAction SaveObjectAction
		{
			get
			{
				return FindActionByName(_resourceProvider.GetString_Backup_SaveObjectToDisk());
			}
		}

		/// <summary>
		/// Send for analysis command
		/// </summary>
		public DomainModel.CompositeAction SendForAnalysisAction
		{
			get
			{
				return FindActionByName(_resourceProvider.GetString_Backup_SendObjectForAnalysis());
			}
		}

		/// <summary>
		/// Wrapped "additional" actions
		/// </summary>
		public DomainModel.CompositeAction WrappedActions
		{
			get { return WrapActionsAt(_items); }
		}

		/// <summary>
		/// Indicates whether sending functions are applicable in the current context
		/// </summary>
		public bool IsSendingApplicable
		{
			// A send action missing from the list yields a placeholder built with a
			// false-returning predicate, so its command is used here like any other.
			get
			{
				return SendToRecipientsAction.Command.CanExecute(null)
					|| SendToCustomAddressesAction.Command.CanExecute(null);
			}
		}

		private void RepopulateSelf()
		{
			var fullActionList = BuildFullActionList(_gridViewModel.ContextMenuItems.ActionsList);
			var newItems = new List<DomainModel.CompositeAction>();
			newItems.ReplaceContentWithRange(fullActionList);

			Items = newItems;

			// These properties are computed from Items on each read, so their bindings must be
			// told to re-read after the list is replaced.
			InvokePropertyChanged(() => ShowPropertiesAction);
			InvokePropertyChanged(() => DeleteObjectAction);
			InvokePropertyChanged(() => SendToRecipientsAction);
			InvokePropertyChanged(() => SendToCustomAddressesAction);
			InvokePropertyChanged(() => SaveObjectAction);
			InvokePropertyChanged(() => SendForAnalysisAction);
			InvokePropertyChanged(() => WrappedActions);
			InvokePropertyChanged(() => IsSendingApplicable);
		}

		private DomainModel.CompositeAction FindActionByName(string name)
		{
			// Searches only the top level and its direct children. Union also drops duplicates.
			var actionTree = _items.Union(_items.SelectMany(item => item.Children));
			var action = actionTree.FirstOrDefault(actionCandidate => actionCandidate.Name == name);
			// A missing action yields a new placeholder with index -1 and a do-nothing command
			// built with a predicate returning false.
			return action
				?? new DomainModel.CompositeAction(name, string.Empty, -1, new CommandSkeleton(Actions.DoNothing, () => false));
		}

		private IEnumerable<DomainModel.CompositeAction> BuildFullActionList(IEnumerable<DomainModel.CompositeAction> supportedActions)
		{
			// For each predefined name, the first supported action with that name is taken, or a
			// disabled RelayCommand placeholder if none matches.
			var orderedSupportedActions = (
				from predefinedCommand in _predefinedCommands
				select new
				{
					predefinedCommand,
					supportedAction = supportedActions.FirstOrDefault(item => item.Name == predefinedCommand)
				}).Select(e => 
					e.supportedAction ?? 
						new DomainModel.CompositeAction(e.predefinedCommand, 
						string.Empty, 
						-1, 
						new RelayCommand(e.predefinedCommand, Actions.DoNothing, _ => false))).ToList();

			// Example: predefined [Delete, Properties, Save] with supported [Send, Delete] gives
			// [Delete, placeholder Properties, placeholder Save, Send]. Placeholders are never in
			// the supported actions, so only unmatched actions remain after Except.
			var residualActions = supportedActions.Except(orderedSupportedActions).ToList();
			
			return orderedSupportedActions.Concat(residualActions);
		}

		/// <summary>
		/// Copies the given actions into an array and places them as children under one
		/// "Additionally" entry with an empty command. WrappedActions passes the whole list,
		/// predefined entries included.
		/// </summary>
		private DomainModel.CompositeAction WrapActionsAt(IEnumerable<DomainModel.CompositeAction> actions)
		{
			var additionalActions = actions.ToArray();
			return new DomainModel.CompositeAction(_resourceProvider.GetString_Backup_Additionally(),
					string.Empty, -1, RelayCommand.EmptyCommand, additionalActions);
		}

		private string[] CreateCommandNames()
		{
 			return new[]
			{
				_resourceProvider.GetString_Backup_DeleteObject()
				,
				_resourceProvider.GetString_Common_Properties()
				,
				_resourceProvider.GetString_Backup_SaveObjectToDisk()
			};
		}
	}
}
