using System;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.ViewModel
{
    /// <summary>
    /// Provides view model for error pane that provides error information and allows to recover from the error.
    /// </summary>
    public class RefreshingErrorPaneViewModel : ErrorPaneViewModel 
    {
        private readonly Application.IResultPaneRefreshingManager _resultPaneRefreshingManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshingErrorPaneViewModel"/> class.
        /// </summary>
        public RefreshingErrorPaneViewModel(ViewModelBasedErrorPresenter errorPresenter, Application.IResultPaneRefreshingManager resultPaneRefreshingManager)
            : base(errorPresenter)
        {
            _resultPaneRefreshingManager = resultPaneRefreshingManager;
            // A reload request from the error pane asks the refreshing manager for AsyncRefresh.
            // The subscription goes through Weak.Action rather than a direct handler.
            ReloadRequested += Weak.Action(Refresh);
        }

        private void Refresh()
        {
            _resultPaneRefreshingManager.AsyncRefresh();
        }
    }
}
