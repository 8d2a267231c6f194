/*
 * Starts a result-pane refresh without blocking and signals completion through an event.
 */
using System;

namespace Ui.Mmc.Implementation.Application {
    public interface IResultPaneRefreshingManager
    {
        event Action Refreshed;
        void AsyncRefresh();
    }
}
