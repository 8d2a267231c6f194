/*
 * Shows a dialog for editing report generation task settings and returns the edited settings. The
 * factory builds a fresh view model for each dialog, seeded with the proposed settings when they
 * are given. The latest view model is kept in a field, and the success result is read from that
 * field.
 */
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Ui.Mmc.Implementation.Nodes.Reports.View;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using System.Windows;

namespace Ui.Mmc.Implementation.Nodes.Reports.Services
{
    public class
        ReportGeneratingTaskSettingsRequester :
        DialogBasedRequesterBase
            <ReportGenerationTaskSettings, ReportGeneratingTaskSettingsViewModelBase>
    {
        private ReportGeneratingTaskSettingsViewModelBase _dialogViewModel;
        private readonly ReportGeneratingTaskSettingsViewModelFactoryBase _viewModelFactory;

        public ReportGeneratingTaskSettingsRequester(ReportGeneratingTaskSettingsViewModelFactoryBase viewModelFactory,
                                                     string dialogCaption,
                                                     IDataEditDialogPresenter dialogPresenter)
            : base(dialogCaption, dialogPresenter)
        {
            _viewModelFactory = viewModelFactory;
        }

        protected override FrameworkElement CreateView()
        {
            return new ReportGenerationTaskSettingsView();
        }

        protected override ReportGeneratingTaskSettingsViewModelBase CreateViewModel(
            [NullIsOk] ReportGenerationTaskSettings proposedEntityObject = null)
        {
            // Overwrites the field on each call, so GetSuccessResult reads the view model of the
            // most recent dialog; before the first call the field is null.
            _dialogViewModel = _viewModelFactory.Create(proposedEntityObject);
            return _dialogViewModel;
        }

        protected override ReportGenerationTaskSettings GetSuccessResult(
            ReportGeneratingTaskSettingsViewModelBase viewModel)
        {
            // Uses the field rather than the parameter, so CreateViewModel must already have run
            // for this dialog.
            return _dialogViewModel.GetSettings();
        }
    }
}
