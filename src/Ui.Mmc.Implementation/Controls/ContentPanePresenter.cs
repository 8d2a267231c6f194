using System.Windows.Controls;
using Enterprise.Logging;
using Enterprise.Common.Logging;
using System;
using System.Windows;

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

        public bool IsBusy { get; private set; }

        public Exception Error { get; private set; }

        public virtual void LoadStarted()
        {
            ShowBusy();
        }

        public virtual void LoadCompleted()
        {
            ShowPane();
        }

        public virtual void LoadFailed(Exception exception)
        {
            ShowError(exception);
        }

        public virtual void SaveStarted()
        {
            ShowBusy();
        }

        public virtual void SaveCompleted()
        {
            ShowPane();
        }

        public virtual void SaveFailed(Exception exception)
        {
            ShowError(exception);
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

        private void ShowBusy()
        {
            IsBusy = true;
            Error = null;
        }

        private void ShowPane()
        {
            IsBusy = false;
            Error = null;
            Content = _wrappedPane ?? (_wrappedPane = GetWrappedPane());
        }

        private void ShowError(Exception exception)
        {
            IsBusy = false;
            Error = exception;
            Content = exception.Message;
        }
    }
}
