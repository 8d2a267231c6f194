/*
 * Builds the context actions offered for a selection of quarantined backup objects. The actions
 * whose CanExecute accepts the whole selection go into the list. A Properties entry is added only
 * when exactly one object is selected, and a delete entry only when the delete action accepts the
 * selection. Each action becomes a CompositeAction whose command comes from the executer factory,
 * with a closure returning the same selection array, so running it later acts on the objects
 * captured when the entries were built. The Properties entry opens a modal dialog whose rows come
 * from QuarantineGridItemHelper.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.ActionPane
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc;
    using Enterprise.Ui.Mmc.Presentation;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.View;
    using Services;
    using Utils;
    using QuarantineBackupMetadata = BackupServices.ClientFacade.QuarantineBackupMetadata;

    public sealed class ContextActionsProvider : IContextActionsProvider
    {
        private readonly IBackupActionExecuterFactory _actionExecuterFactory;
        /// <summary>
        /// Candidates filtered per request; Where and Select keep their order in the list handed to
        /// ContextActions.
        /// </summary>
        private readonly IEnumerable<IUserActivatableBackupAction> _availableActions;
        /// <summary>
        /// Kept apart from the other candidates because it fills its own slot in ContextActions
        /// rather than the list.
        /// </summary>
        private readonly IUserActivatableBackupAction _deleteAction;
        private readonly IDialogPresenter _dialogPresenter;
        private readonly IFormatProvider _regionalSettingsProvider;
        private readonly IResourceProvider _resourceProvider;

        public ContextActionsProvider(
            IEnumerable<IUserActivatableBackupAction> availableActions, 
            IBackupActionExecuterFactory actionExecuterFactory, 
            IDialogPresenter dialogPresenter, 
            IUserActivatableBackupAction deleteAction,
            IResourceProvider resourceProvider, 
            IFormatProvider regionalSettingsProvider)
        {
            _availableActions = availableActions;
            _actionExecuterFactory = actionExecuterFactory;
            _dialogPresenter = dialogPresenter;
            _deleteAction = deleteAction;
            _resourceProvider = resourceProvider;
            _regionalSettingsProvider = regionalSettingsProvider;
        }

        public ContextActions GetAppropriateActionsForObjects(QuarantineBackupMetadata.TypedQuarantineMetadata[] objects)
        {
            // An empty selection returns ContextActions.Empty without asking any action; a null
            // array makes Any throw.
            if (!objects.Any())
            {
                return ContextActions.Empty;
            }

            // Lazy query: CanExecute runs for each action only when CreateActionsForSelection
            // materializes it.
            var applicableActions = _availableActions.Where(action => action.CanExecute(objects));
            // Example: three selected objects give CompositeAction.Empty here, while one selected
            // object gives a Properties entry bound to that object.
            var propertiesPresenter = objects.Length == 1 ? CreateSingleItemPropertiesPresenter(objects.Single()) : CompositeAction.Empty;
            var deleteAction = _deleteAction.CanExecute(objects) ? CreateCompositeAction(_deleteAction, objects) : CompositeAction.Empty;
            return new ContextActions(CreateActionsForSelection(applicableActions, objects), propertiesPresenter, deleteAction);
        }

        private CompositeAction CreateSingleItemPropertiesPresenter(QuarantineBackupMetadata.TypedQuarantineMetadata metadata)
        {
            return new CompositeAction(
                _resourceProvider.GetString_Common_Properties(),
                _resourceProvider.GetString_Backup_EmailPropertiesDescription(),
                MmcIcons.SendToRecipient,
                new RelayCommand(
                    _resourceProvider.GetString_Common_Properties(),
                    _ =>
                    {
                        // A new grid item view model is built from the captured metadata on each
                        // click, not when the entries are created.
                        ShowGridItemProperties(new QuarantineGridItemViewModel(metadata, _resourceProvider, _regionalSettingsProvider));
                    }));
        }

        private IEnumerable<CompositeAction> CreateActionsForSelection(IEnumerable<IUserActivatableBackupAction> applicableActions, QuarantineBackupMetadata.TypedQuarantineMetadata[] objects)
        {
            // ToArray makes the CanExecute checks and factory calls happen once per request
            // instead of on every enumeration of the result.
            return
                applicableActions.Select(
                    action =>
                        CreateCompositeAction(
                            action,
                            objects)).ToArray();
        }

        private CompositeAction CreateCompositeAction(
            IUserActivatableBackupAction action,
            QuarantineBackupMetadata.TypedQuarantineMetadata[] objects)
        {
            // A leaf action gets its own executable command built by the factory.
            if (!action.ChildrenActions.Any())
            {
                return
                    new CompositeAction(
                        action.LocalizedName,
                        action.Description,
                        action.IconIndex,
                        _actionExecuterFactory.CreateCommand(
                            action,
                            () => objects));
            }

            // Only one level of children is expanded, because a child's own ChildrenActions are
            // never read. The Select is not materialized, so the factory runs again for each child
            // every time this sequence is enumerated.
            var childActions = action.ChildrenActions.Select(child =>
                new CompositeAction(
                    child.LocalizedName,
                    child.Description,
                    child.IconIndex,
                    _actionExecuterFactory.CreateCommand(
                        child,
                        () => objects)));

            // The parent entry carries RelayCommand.EmptyCommand, so only its children execute
            // anything.
            return
                new CompositeAction(
                    action.LocalizedName,
                    action.Description,
                    action.IconIndex,
                    RelayCommand.EmptyCommand,
                    childActions);
        }

        private void ShowGridItemProperties(QuarantineGridItemViewModel item)
        {
            // Rows are the helper's fixed list of localized labels and item values.
            List<BackupObjectSinglePropertyViewModel> properties = QuarantineGridItemHelper.GetQuarantineItemPropertiesToDisplay(item, _resourceProvider);
            var viewModel = new BackupObjectPropertiesViewModel(properties);

            ShowPropertiesDialog(_resourceProvider.GetString_Common_Properties(), viewModel);
        }

        private void ShowPropertiesDialog(string commandName, BackupObjectPropertiesViewModel viewModel)
        {
            var view = new BackupObjectPropertiesView { DataContext = viewModel };
            var dialogForm = new CancelableWindowsFormHostingWpfView(commandName);
            // The view model receives the dialog form's cancel command before the form is
            // initialized with the view and view model, and only then does the presenter show it.
            viewModel.CancelCommand = dialogForm.CancelCommand;
            dialogForm.Initialize(view, viewModel);
            _dialogPresenter.ShowDialog(dialogForm);
        }
    }
}
