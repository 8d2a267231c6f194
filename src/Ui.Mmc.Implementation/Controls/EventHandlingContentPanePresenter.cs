/*
 * Presents a content pane whose load, revert and save progress is reported to the
 * ContentPanePresenter base by three async commands. Load and revert share the load handlers, save
 * has its own, and the MMC host's Showing and Hiding events go to OnShowing and OnHiding. Load
 * completion and failure are also written to the component log under the pane name. The
 * constructor attaches all handlers and Dispose detaches the same set; until Dispose runs, the
 * commands and the host keep references to this presenter through their events.
 */
using Enterprise.Common.Logging;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.ResultPane;
using System;
using System.Windows;

namespace Ui.Mmc.Implementation.Controls
{
    public class EventHandlingContentPanePresenter : ContentPanePresenter, IDisposable
    {
        private readonly string                                    _name;
        private readonly IComponentLogger<ContentPanePresenterEvents> _logger;
        /// <summary>
        /// Called on every GetWrappedPane request, so the delegate decides whether the pane is
        /// built anew or reused.
        /// </summary>
        private readonly Func<UIElement>                           _getWrappedPane;
        private readonly IAsyncCommandExecuter                     _asyncLoadCommand;
        private readonly IAsyncCommandExecuter                     _asyncRevertChangesCommand;
        private readonly IAsyncCommandExecuter                     _asyncSaveCommand;
        private readonly IMmcControlHost                           _mmcControlHost;

        public EventHandlingContentPanePresenter ( IComponentLogger<ContentPanePresenterEvents> logger ,
                                                   string name ,
                                                   Func<UIElement> getWrappedPane ,
                                                   IAsyncCommandExecuter asyncLoadCommand ,
                                                   IAsyncCommandExecuter asyncRevertChangesCommand ,
                                                   IAsyncCommandExecuter asyncSaveCommand ,
                                                   IMmcControlHost mmcControlHost )
        {
            _logger = logger;
            _name = name;
            _getWrappedPane = getWrappedPane;
            _asyncLoadCommand = asyncLoadCommand;
            _asyncRevertChangesCommand = asyncRevertChangesCommand;
            _asyncSaveCommand = asyncSaveCommand;
            _mmcControlHost = mmcControlHost;

            // Handlers are attached before the constructor returns, so any operation started
            // afterwards reaches the base class at once.
            Subscribe ();
        }

        public override void LoadFailed ( Exception exception )
        {
            // The base handling runs first. The log entry records only the pane name and event
            // kind, not the exception.
            base.LoadFailed ( exception );
            _logger.Write ( _name , ContentPanePresenterEvents.PanePresentingFailed );
        }

        public void Dispose ()
        {
            Unsubscribe ();
        }

        public override void LoadCompleted ()
        {
            // Like LoadFailed, this override also handles revert completions, so a finished revert
            // is logged as a successful presentation.
            base.LoadCompleted ();

            _logger.Write ( _name , ContentPanePresenterEvents.PanePresentingSucceeded );
        }

        protected override UIElement GetWrappedPane ()
        {
            return _getWrappedPane ();
        }

        private void Subscribe ()
        {
            _asyncLoadCommand.OperationStarted += LoadStarted;
            // A revert is reported to the base exactly like a load, including the log entries from
            // the overridden LoadCompleted and LoadFailed.
            _asyncRevertChangesCommand.OperationStarted += LoadStarted;
            _asyncSaveCommand.OperationStarted += SaveStarted;

            _asyncLoadCommand.OperationCompleted += LoadCompleted;
            _asyncRevertChangesCommand.OperationCompleted += LoadCompleted;
            _asyncSaveCommand.OperationCompleted += SaveCompleted;

            _asyncLoadCommand.OperationFailed += LoadFailed;
            _asyncRevertChangesCommand.OperationFailed += LoadFailed;
            _asyncSaveCommand.OperationFailed += SaveFailed;

            _mmcControlHost.Showing += OnShowing;
            _mmcControlHost.Hiding += OnHiding;
        }

        private void Unsubscribe ()
        {
            // Must mirror Subscribe handler for handler; any handler added there and not removed
            // here stays attached after Dispose.
            _asyncLoadCommand.OperationStarted -= LoadStarted;
            _asyncRevertChangesCommand.OperationStarted -= LoadStarted;
            _asyncSaveCommand.OperationStarted -= SaveStarted;

            _asyncLoadCommand.OperationCompleted -= LoadCompleted;
            _asyncRevertChangesCommand.OperationCompleted -= LoadCompleted;
            _asyncSaveCommand.OperationCompleted -= SaveCompleted;

            _asyncLoadCommand.OperationFailed -= LoadFailed;
            _asyncRevertChangesCommand.OperationFailed -= LoadFailed;
            _asyncSaveCommand.OperationFailed -= SaveFailed;

            _mmcControlHost.Showing -= OnShowing;
            _mmcControlHost.Hiding -= OnHiding;
        }
    }
}
