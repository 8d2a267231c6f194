/*
 * Connects a periodic trigger to the refreshing manager, so that the result pane reloads itself on
 * the UI thread at a fixed period while the page is showing.
 */
using System;

using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.ResultPane;

namespace Ui.Mmc.Implementation.Application {
    public sealed class PaneRefresher
    {
        private readonly IResultPaneRefreshingManager _refreshingManager;
        private readonly PeriodicTriggerer _periodicTriggerer;
        
        public PaneRefresher(IResultPaneRefreshingManager refreshingManager, PeriodicTriggerer periodicTriggerer) {
            _refreshingManager = refreshingManager;
            _periodicTriggerer = periodicTriggerer;
        }

        /// <summary>
        /// refreshPeriod is passed straight to the triggerer; each tick only starts a refresh
        /// through AsyncRefresh and does not wait for it.
        /// </summary>
        public void SetupAutomaticPageRefreshWithErrorIndication(TimeSpan refreshPeriod)
        {
            _periodicTriggerer.SetToPeriodicallyTriggerInUiThreadWhilePageShowing(
                () => _refreshingManager.AsyncRefresh(), refreshPeriod);
        }
    }
}
