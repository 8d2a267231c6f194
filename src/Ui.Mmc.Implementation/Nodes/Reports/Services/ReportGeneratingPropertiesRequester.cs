/*
 * Shows a dialog asking for the properties of an on-demand report and returns them. A single view
 * model instance, supplied at construction, is reused for every dialog: it is reset before each
 * showing and read back when the dialog succeeds.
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
        ReportGeneratingPropertiesRequester :
        DialogBasedRequesterBase
            <ReportGeneratingProperties, QuickReportGeneratingPropertiesViewModelBase>
    {
        private readonly QuickReportGeneratingPropertiesViewModelBase _dialogViewModel;

        public ReportGeneratingPropertiesRequester(QuickReportGeneratingPropertiesViewModelBase dialogViewModel,
                                                   string dialogCaption,
                                                   IDataEditDialogPresenter dataEditDialogPresenter)
            : base(dialogCaption, dataEditDialogPresenter)
        {
            AdvancedGuard.CheckValuesNotNull(new {dialogViewModel});

            _dialogViewModel = dialogViewModel;
        }

        protected override FrameworkElement CreateView()
        {
            return new ReportGeneratingPropertiesView();
        }

        protected override QuickReportGeneratingPropertiesViewModelBase CreateViewModel(
            [NullIsOk] ReportGeneratingProperties proposedEntityObject = null)
        {
            // Clears values left from the previous dialog, because the same instance is returned
            // every time; the proposed object is ignored.
            _dialogViewModel.ResetValues();
            return _dialogViewModel;
        }

        protected override ReportGeneratingProperties GetSuccessResult(
            QuickReportGeneratingPropertiesViewModelBase viewModel)
        {
            // Reads from the stored instance instead of the parameter; both are the same object
            // because CreateViewModel always returns _dialogViewModel.
            return _dialogViewModel.GetProperties();
        }
    }
}
