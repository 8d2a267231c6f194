/*
 * Turns host refresh requests, host showing and explicit AsyncRefresh calls into calls on the load
 * command, and re-raises the command's completion as Refreshed. The command is fetched through the
 * delegate at each use, so every call acts on whatever instance the delegate returns at that
 * moment. Initialize must run before Refreshed can fire, and after Dispose no further load calls
 * are made.
 */
using System;

using Enterprise.Common;
using Enterprise.Ui.Mmc;

using Ui.Mmc.Implementation.Commands;

namespace Ui.Mmc.Implementation.Application
{
    public class ResultPaneRefreshingManager : IResultPaneRefreshingManager, IDisposable
    {
        private readonly DisposedObjectGuard _disposedObjectGuard;
        private readonly Func<IAsyncCommandExecuterWithAwaiter> _loadCommand;
        
        /// <summary>
        /// Starts as a no-op handler, so OnRefreshed can raise it without a null check.
        /// </summary>
        public event Action Refreshed = Actions.DoNothing;

        public ResultPaneRefreshingManager(IMmcControlHost mmcControlHost, Func<IAsyncCommandExecuterWithAwaiter> loadCommand)
        {
            _disposedObjectGuard = new DisposedObjectGuard(this);
            _loadCommand = loadCommand;
            mmcControlHost.SubscribeOnRefreshing(Refresh);
            mmcControlHost.Showing += Weak.Action(Refresh);
        }

        public void Initialize()
        {
            // Hooks only the command instance returned now; an instance the delegate returns later
            // is not subscribed.
            _loadCommand().OperationCompleted += Weak.Action(OnRefreshed);
        }

        #region IResultPaneRefreshingManager interface
        public void AsyncRefresh()
        {
            GetRefreshAwaiter();
        }
        #endregion

        #region IDisposable interface
        public void Dispose()
        {
            // Nothing else needs releasing, so a no-op is passed; the disposal mark it records is
            // what GetRefreshAwaiter checks.
            _disposedObjectGuard.DisposeOnce(Actions.DoNothing);
        }
        #endregion

        private void Refresh()
        {
            GetRefreshAwaiter();
        }

        private void OnRefreshed()
        {
            Refreshed();
        }

        /// <summary>
        /// Only the side effect of GetAwaiter is wanted here; the returned Action is discarded, so
        /// no caller ever waits on the load.
        /// </summary>
        private void GetRefreshAwaiter()
        {
            if (!_disposedObjectGuard.IsDisposed) {
                _loadCommand().GetAwaiter();
            }
        }
    }
}
