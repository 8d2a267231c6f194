/*
 * Drives a paged quarantine grid. Items holds the full item array, while VisibleItems shows only
 * its first VisibleRowsCount entries, never fewer than two rows requested. Setting Items refills
 * VisibleItems and resets the selection. Changing VisibleRowsCount appends or trims rows at the
 * end and then raises VisibleRowsCountChanged. Setting CurrentSelection clears SelecectedItem,
 * raises CurrentSelectionChanged and re-notifies the context menu properties, which ask the
 * current provider again on each read. PageNavigationCommand forwards four navigation kinds to the
 * page navigator given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class QuarantineGridViewModel : ViewModelBase
    {
        /// <summary>
        /// Lower bound enforced by the VisibleRowsCount setter; for example, assigning 0 or 1
        /// stores 2.
        /// </summary>
        private const int MinimumVisibleRowsCount = 2;
        public bool Enabled { get { return _enabled; } set { _enabled = value; InvokePropertyChanged(() => Enabled); } }
        public bool Visible { get { return _visible; } set { _visible = value; InvokePropertyChanged(() => Visible); } }

        private QuarantineGridItemViewModel _selecectedItem;
        private TypedQuarantineMetadata[] _currentSelection;
        private int _visibleRowsCount;
        private bool _enabled;
        private bool _visible;
        private QuarantineGridItemViewModel[] _items;
        private IEnumerable<ColumnDefinition> _columnDefinitions;
        private IContextActionsProvider _contextActionsProvider;
        private readonly PageNavigationType[] _pageNavigationCommands;

        public QuarantineGridViewModel(PageNavigatorViewModel pageNavigator)
        {
            // Only these four navigation types are forwarded by PageNavigationCommand; any other
            // value is ignored.
            _pageNavigationCommands = new[] { PageNavigationType.NavigateToFirstPage, PageNavigationType.NavigateToLastPage, PageNavigationType.NavigateToPreviousPage, PageNavigationType.NavigateToNextPage };
            // The empty selection and the null-object provider let ContextMenuItems and
            // IsContextMenuAvailable be read before any selection or provider is set.
            _currentSelection = new TypedQuarantineMetadata[0];
            _contextActionsProvider = new NullContextActionsProvider();
            VisibleItems = new ShapeShiftedObservableCollection<QuarantineGridItemViewModel>();
            PageNavigationCommand = CreatePageNavigationCommand(pageNavigator);
        }

        /// <summary>
        /// The empty-delegate initializers let both events be raised without null checks, even with
        /// no subscribers.
        /// </summary>
        public event Action<int> VisibleRowsCountChanged = delegate { };
        public event Action<TypedQuarantineMetadata[]> CurrentSelectionChanged = delegate { };

        public TypedQuarantineMetadata[] CurrentSelection
        {
            private get { return _currentSelection; }
            set
            {
                // SelecectedItem is cleared first, and its setter raises no notification of its
                // own.
                SelecectedItem = null;
                _currentSelection = value;
                CurrentSelectionChanged(value);
                PropagateContextMenuChanging();
            }
        }

        [NullIsOk]
        public QuarantineGridItemViewModel SelecectedItem
        {
            get { return _selecectedItem; }
            set { _selecectedItem = value; }
        }
        public ShapeShiftedObservableCollection<QuarantineGridItemViewModel> VisibleItems { get; }
        public QuarantineGridItemViewModel[] Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // Only the first _visibleRowsCount entries are shown. Until VisibleRowsCount is
                // set, that count is 0 and VisibleItems ends up empty. The value must not be null,
                // because Enumerable.Take throws ArgumentNullException on a null source.
                VisibleItems.ReplaceContentWith(value.Take(_visibleRowsCount).ToArray());
                // Every replacement of Items resets the selection through the CurrentSelection
                // setter. That raises CurrentSelectionChanged with an empty array and refreshes
                // the context menu properties.
                CurrentSelection = new TypedQuarantineMetadata[0];
            }
        }
        public IEnumerable<ColumnDefinition> ColumnDefinitions
        {
            get { return _columnDefinitions; }
            set
            {
                _columnDefinitions = value;
                OnPropertiesChanged();
            }
        }
        /// <summary>
        /// Recomputed from the provider on every read; nothing is cached, which is why
        /// PropagateContextMenuChanging only needs to raise notifications.
        /// </summary>
        public ContextActions ContextMenuItems { get { return _contextActionsProvider.GetAppropriateActionsForObjects(CurrentSelection); } }
        public int VisibleRowsCount
        {
            get { return _visibleRowsCount; }
            set
            {
                // Clamping happens before the equality check. For example, if the count is already
                // 2, assigning 1 becomes 2, returns early and raises no event.
                if (value < MinimumVisibleRowsCount)
                {
                    value = MinimumVisibleRowsCount;
                }

                if (value == _visibleRowsCount)
                {
                    return;
                }

                _visibleRowsCount = value;
                // Rows are adjusted before the event, so VisibleRowsCountChanged handlers already
                // see the new VisibleItems.
                SetupRowsVisibility(value);
                VisibleRowsCountChanged(value);
            }
        }
        public bool IsContextMenuAvailable { get { return ContextMenuItems.ActionsList.Any();} }
        public ICommand PageNavigationCommand { get; }

        public void SetContextActionsProvider(IContextActionsProvider contextActionsProvider)
        {
            _contextActionsProvider = contextActionsProvider;
            PropagateContextMenuChanging();
        }

        private ICommand CreatePageNavigationCommand(PageNavigatorViewModel pageNavigator)
        {
            return new CommandSkeleton(
                parameter =>
                    {
                        // The parameter must be a boxed PageNavigationType. A null or other type
                        // throws on this unboxing cast before the whitelist check runs.
                        var command = (PageNavigationType) parameter;
                        if (_pageNavigationCommands.Contains(command))
                        {
                            pageNavigator.ProcessPageNavigationCommand(command);
                        }
                    });
        }

        private void SetupRowsVisibility(int visibleRowsCount)
        {
            // Before Items is set, only the count is stored; the next Items assignment applies it
            // through Take.
            if (Items == null || visibleRowsCount == VisibleItems.Count)
            {
                return;
            }
            
            if (visibleRowsCount > VisibleItems.Count)
            {
                // Example: with 10 items, 2 visible and a new count of 5, this skips 2 and takes
                // 3, appending items 3 to 5. If Items is shorter, Take simply yields fewer rows.
                var toAdd = Items.Skip(VisibleItems.Count).Take(visibleRowsCount - VisibleItems.Count);
                VisibleItems.AddRange(toAdd);
            }
            else
            {
                RemoveExtraVisibleItems(visibleRowsCount);
            }
        }

        private void PropagateContextMenuChanging()
        {
            InvokePropertyChanged(() => ContextMenuItems);
            InvokePropertyChanged(() => IsContextMenuAvailable);
        }

        private void RemoveExtraVisibleItems(int visibleRowsCount)
        {
            // Example: with 5 visible rows and a new count of 2, this removes 3 rows. It is only
            // called when the new count is smaller, so the result is positive.
            var removeRowsCount = VisibleItems.Count - visibleRowsCount;
            for (int i = 0; i < removeRowsCount; i++)
            {
                // Removing from the end keeps VisibleItems an exact prefix of Items.
                VisibleItems.RemoveAt(VisibleItems.Count - 1);
            }
        }
    }
}
