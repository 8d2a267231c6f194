// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Presenters): shows a report; the window is the host's.
using System;
using System.Windows.Forms;
using Enterprise.Common.Ui;
using Enterprise.Statistics;

namespace Enterprise.Ui.Mmc.Presentation.Presenters
{
    public interface IReportPresenter
    {
        void TryPresentReport(Func<Report> getReport);

        void TryPresentReport(Func<Report> getReport, DateTime localGenerationTime);
    }

    public sealed class ReportPresenter : IReportPresenter
    {
        private readonly Func<object, DialogResult> _showDialog;
        private readonly IGeneralErrorPresenter _errorPresenter;

        public ReportPresenter(Func<object, DialogResult> showDialog, IGeneralErrorPresenter errorPresenter)
        {
            _showDialog = showDialog;
            _errorPresenter = errorPresenter;
        }

        public void TryPresentReport(Func<Report> getReport)
        {
            try
            {
                _showDialog(getReport());
            }
            catch (Exception exception) when (!Enterprise.Common.ExceptionHandling.IsCritical(exception))
            {
                _errorPresenter.PresentError(exception);
            }
        }

        public void TryPresentReport(Func<Report> getReport, DateTime localGenerationTime)
        {
            TryPresentReport(getReport);
        }
    }
}
