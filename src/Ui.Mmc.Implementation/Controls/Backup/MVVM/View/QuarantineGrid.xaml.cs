/*
 * Code-behind for a WPF data grid of quarantine items that passes user actions to a
 * QuarantineGridViewModel taken from the DataContext wrapper. When the selection changes, the
 * selected items' metadata goes to the view model. Sorting events are forwarded to a bindable
 * command. On layout passes, the height of one rendered row is measured once and combined with the
 * scroll area's height to tell the view model how many rows fit. Key presses go through handlers
 * that map Home, End, Page Up and Page Down to page navigation requests, and a context menu raised
 * without a mouse position is anchored at the element that raised it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Patterns;
using Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;
using DataGrid = System.Windows.Controls.DataGrid;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.View
{
    /// <summary>
    /// Логика взаимодействия для QuarantineGrid.xaml
    /// </summary>
    public sealed partial class QuarantineGrid
    {
        /// <summary>
        /// Cached by GridScrollContentPresenter on the first successful lookup; stays null until
        /// the grid's template part can be found.
        /// </summary>
        private ScrollContentPresenter _gridScrollContentPresenter;
        /// <summary>
        /// Backs GridSortingCommand so it can be bound from XAML; the constructor sets a do-nothing
        /// command so GridOnSorting has something to execute before a binding supplies one.
        /// </summary>
        private static readonly DependencyProperty GridSortingCommandProperty =
            new DependencyPropertyRegisterer<ICommand, QuarantineGrid>("GridSortingCommand").Register();

        /// <summary>
        /// NaN means the height has not been measured yet; it is set once, from the first
        /// DataGridRow found, and never reset afterwards.
        /// </summary>
        private double _rowHeight = double.NaN;
        private readonly IHandler<KeyEventArgs, PageNavigationType> _wellKnownKeyboardHandlers;

        public QuarantineGrid()
        {
            InitializeComponent();
            _wellKnownKeyboardHandlers =
                new FirstHandlingAggregatingHandler<KeyEventArgs, PageNavigationType>(GetWellKnownKeyboardHandlers());
            GridSortingCommand = new CommandSkeleton(Actions.DoNothing);
        }

        public ICommand GridSortingCommand { private get { return (ICommand)GetValue(GridSortingCommandProperty); } set { SetValue(GridSortingCommandProperty, value); } }

        public QuarantineGridViewModel ViewModel
        {
            // Throws if DataContext is null or is not a ViewModelWrapper of this view model type,
            // so every handler that uses ViewModel needs that wrapper in place first.
            get { return ((ViewModelWrapper<QuarantineGridViewModel>)DataContext).ViewModel; }
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so the visible row count is recalculated
        /// whenever the grid resizes; until a row has rendered, the height stays unmeasured and
        /// SetupRowsVisibility changes nothing.
        /// </summary>
        private void GridLayoutUpdated(object sender, EventArgs e)
        {
            if (!IsRowHeightCalculated)
                CalculateRowHeight();
            SetupRowsVisibility();
        }

        private void GridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replaces the whole selection each time instead of applying only the added and
            // removed items; selected entries that are not QuarantineGridItemViewModel are
            // skipped.
            ViewModel.CurrentSelection = _grid.SelectedItems
                                              .OfType<QuarantineGridItemViewModel>()
                                              .Select(it => it.Metadata)
                                              .ToArray();
        }

        /// <summary>
        /// When both cursor coordinates equal this value, the event is taken to carry no mouse
        /// position.
        /// </summary>
        private const double MeaninglessCursorCoordinate = -1.0;
        private const int DefaultRectangleSize = 100;

        private void GridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var contextMenu = _grid.ContextMenu;
            if (contextMenu == null)
                return;

            // With a real mouse position the menu keeps its default placement; only the
            // no-position case is repositioned below.
            if (CursorPositionIsMeaningful(e))
                return;

            var originalSource = e.OriginalSource as UIElement;
            if (originalSource == null)
                return;

            // Converts the source element's top-left corner to screen coordinates and back into
            // the grid's space, so the rectangle is relative to the grid.
            var coordinates = _grid.PointFromScreen(originalSource.PointToScreen(new Point(0, 0)));

            // The rectangle is 100 by 100 from that corner: a corner mapping to (40, 120) gives a
            // rectangle from (40, 120) to (140, 220).
            contextMenu.PlacementRectangle = new Rect(coordinates, new Vector(DefaultRectangleSize, DefaultRectangleSize));
        }

        private void GridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Maps the key to a navigation type through the handlers built in
            // GetWellKnownKeyboardHandlers.
            var pageNavigationType = _wellKnownKeyboardHandlers.Handle(e);

            // The command runs for every key press, including keys with no navigation meaning;
            // Handled is set only when the result differs from PageNavigationType's default value.
            ViewModel.PageNavigationCommand.Execute(pageNavigationType);
            e.Handled = pageNavigationType != default(PageNavigationType);
        }

        private void SetupRowsVisibility()
        {
            if (!IsRowHeightCalculated || GridScrollContentPresenter == null)
                return;

            var gridScrollPresenterHeight = GridScrollContentPresenter.ActualHeight;
            // One row is subtracted from the number of whole rows that fit: a 250-unit presenter
            // with 24-unit rows gives Floor(10.42) = 10, minus 1 = 9. A presenter shorter than one
            // row gives -1.
            ViewModel.VisibleRowsCount = (int)Math.Floor(gridScrollPresenterHeight / _rowHeight) - 1;
        }

        private bool IsRowHeightCalculated { get { return !Double.IsNaN(_rowHeight); } }

        private ScrollContentPresenter GridScrollContentPresenter
        {
            // A failed search is not cached, so the lookup repeats on later layout passes until
            // the part is found.
            get { return _gridScrollContentPresenter ?? (_gridScrollContentPresenter = _grid.FindChild<ScrollContentPresenter>("PART_ScrollContentPresenter")); }
        }

        private void CalculateRowHeight()
        {
            if (IsRowHeightCalculated)
                return;

            // Only the first row found is measured, so all rows are assumed to share its height;
            // with no rows rendered yet, the height stays NaN.
            var gridRow = _grid.FindChild<DataGridRow>();
            if (gridRow == null)
                return;

            _rowHeight = gridRow.ActualHeight;
        }

        private static IHandler<KeyEventArgs, PageNavigationType>[] GetWellKnownKeyboardHandlers()
        {
            // Home and End each have a Ctrl entry and a non-Ctrl entry, so each key maps to one
            // result whatever the order. Prior and Next are Page Up and Page Down and ignore
            // modifiers. The last entry, built from a single delegate, yields SkipIt for any other
            // key.
            return new IHandler<KeyEventArgs, PageNavigationType>[]
                       {
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => args.Key == Key.Home && ControlIsPressed(args),
                                                                                   e => PageNavigationType.NavigateToFirstPage),
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => args.Key == Key.Home && !ControlIsPressed(args),
                                                                                   e => PageNavigationType.NavigateToFirstPageItem),
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => args.Key == Key.End && ControlIsPressed(args),
                                                                                   e => PageNavigationType.NavigateToLastPage),
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => args.Key == Key.End && !ControlIsPressed(args),
                                                                                   e => PageNavigationType.NavigateToLastPageItem),
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => args.Key == Key.Prior,
                                                                                   e => PageNavigationType.NavigateToPreviousPage),
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => args.Key == Key.Next,
                                                                                   e => PageNavigationType.NavigateToNextPage),
                           new DelegatingHandler<KeyEventArgs, PageNavigationType>(args => PageNavigationType.SkipIt)
                       };
        }

        private static bool CursorPositionIsMeaningful(ContextMenuEventArgs e)
        {
            // True if either coordinate differs from -1 by more than 0.00001; a tolerance is used
            // because the values are doubles.
            return Math.Abs(e.CursorLeft - MeaninglessCursorCoordinate) > 0.00001 ||
                Math.Abs(e.CursorTop - MeaninglessCursorCoordinate) > 0.00001;
        }

        private static bool ControlIsPressed(KeyboardEventArgs args)
        {
            // Tests only the Control bit, so Ctrl+Shift+Home still counts as Ctrl+Home.
            return (args.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
        }

        private void GridOnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Passes the DataGridSortingEventArgs unchanged as the command parameter, without
            // checking CanExecute first.
            GridSortingCommand.Execute(e);
        }
    }
}
