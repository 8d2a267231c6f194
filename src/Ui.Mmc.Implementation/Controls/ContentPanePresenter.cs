/*
 * Content control that swaps between a real pane and an error pane as load and save operations
 * finish. A completed load or save shows the pane built by the subclass's GetWrappedPane, while a
 * failure shows ErrorPane. Showing and hiding enable and disable the control. The enum assigns
 * debug and warning severities to pane-presenting events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Enterprise.Logging;
using Enterprise.Common.Logging;

namespace Ui.Mmc.Implementation.Controls {
    public enum ContentPanePresenterEvents
    {
        [EventSeverity(EventSeverity.Debug)]
        PanePresentingSucceeded,
        [EventSeverity(EventSeverity.Warning)]
        PanePresentingFailed
    }

    public abstract class ContentPanePresenter : ContentControl
    {
        private UIElement _wrappedPane;

        public object ErrorPane { get; set; }

        public virtual void LoadStarted()
        {
        }

        public virtual void LoadCompleted()
        {
            ShowPane();
        }

        public virtual void LoadFailed(Exception exception)
        {
            ShowError();
        }

        public virtual void SaveStarted()
        {
        }

        public virtual void SaveCompleted()
        {
            ShowPane();
        }

        public virtual void SaveFailed(Exception exception)
        {
            ShowError();
        }

        public virtual void OnShowing()
        {
            IsEnabled = true;
        }

        public virtual void OnHiding()
        {
            IsEnabled = false;
        }

        protected abstract UIElement GetWrappedPane();

        private void ShowPane()
        {
            // The wrapped pane is built once, on the first successful load or save, and the same
            // instance is shown again after an error pane.
            Content = _wrappedPane ?? (_wrappedPane = GetWrappedPane());
        }

        private void ShowError()
        {
            Content = ErrorPane;
        }
    }
}
