// Stand-in for the maker's framework (Enterprise.Ui.Mmc, Enterprise.Ui.Mmc.Presentation.Dialogs): modal dialogs, data-edit dialogs and message boxes, answered without a window.
using System;
using System.Windows;
using System.Windows.Forms;
using Enterprise.Common.Threading;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs.Closers;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Microsoft.ManagementConsole.Advanced;

namespace Enterprise.Ui.Mmc
{
    public interface IDialogPresenter
    {
        DialogResult ShowDialog(MessageBoxParameters parameters);

        DialogResult ShowDialog(Form dialog);

        DialogResult ShowDialog(CommonDialog dialog);
    }

    public sealed class DialogPresenter : IDialogPresenter
    {
        private readonly Func<MessageBoxParameters, DialogResult> _showMessageBox;
        private readonly Func<object, DialogResult> _showDialog;

        public DialogPresenter(Func<MessageBoxParameters, DialogResult> showMessageBox, Func<object, DialogResult> showDialog)
        {
            _showMessageBox = showMessageBox;
            _showDialog = showDialog;
        }

        public DialogResult ShowDialog(MessageBoxParameters parameters)
        {
            return _showMessageBox(parameters);
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return _showDialog(dialog);
        }

        public DialogResult ShowDialog(CommonDialog dialog)
        {
            return _showDialog(dialog);
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Dialogs.Closers
{
    public interface IDialogCloser
    {
        void CloseWithResult(DialogResult result);
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Dialogs
{
    public sealed class MessageBoxErrorPresenter : Enterprise.Common.Ui.IGeneralErrorPresenter
    {
        private readonly Enterprise.Common.Patterns.IHandler<Exception, ErrorViewModel> _errorFilter;
        private readonly IDialogPresenter _dialogPresenter;

        public MessageBoxErrorPresenter(Enterprise.Common.Patterns.IHandler<Exception, ErrorViewModel> errorFilter, IDialogPresenter dialogPresenter)
        {
            _errorFilter = errorFilter;
            _dialogPresenter = dialogPresenter;
        }

        public void PresentError(Exception exception)
        {
            var message = _errorFilter.CanHandle(exception) ? _errorFilter.Handle(exception).Message : exception.Message;
            _dialogPresenter.ShowDialog(new MessageBoxParameters { Text = message, Buttons = MessageBoxButtons.OK, Icon = MessageBoxIcon.Error });
        }
    }

    public interface IEntityRequester<T>
    {
        void Request(Action<T> entityProvidedContinuation, T proposedEntityObject = default(T));
    }

    public sealed class EditingDialogViewModel
    {
        public EditingDialogViewModel(Func<ViewModelBase> edited, Action<DialogResult> close)
        {
            OkCommand = new CommandSkeleton(() => close(DialogResult.OK), () => edited() == null || edited().ValidationInformation.IsValid);
            CancelCommand = new CommandSkeleton(() => close(DialogResult.Cancel));
        }

        public IRaisableCommand OkCommand { get; private set; }

        public IRaisableCommand CancelCommand { get; private set; }
    }

    public sealed class EditingViewModel<T>
    {
        private readonly System.Threading.ManualResetEventSlim _closed = new System.Threading.ManualResetEventSlim();

        public EditingViewModel(T edited)
        {
            Edited = edited;
            Dialog = new EditingDialogViewModel(() => Edited as ViewModelBase, result =>
            {
                Result = result;
                _closed.Set();
            });
        }

        public T Edited { get; private set; }

        public EditingDialogViewModel Dialog { get; private set; }

        public DialogResult Result { get; private set; }

        internal bool WaitClosed(TimeSpan timeout)
        {
            return _closed.Wait(timeout);
        }
    }

    public interface IDataEditDialogPresenter
    {
        void EditData<T>(string caption, T viewModel, object view, Action<T> onOk, IBlockingQueue<EditingViewModel<T>> editStartedQueue) where T : ViewModelBase;
    }

    public sealed class DataEditDialogPresenter : IDataEditDialogPresenter
    {
        private static readonly TimeSpan AnswerTimeout = TimeSpan.FromSeconds(30);

        private readonly Func<object, DialogResult> _showDialog;
        private readonly UiThread _uiThread;

        public DataEditDialogPresenter(Func<object, DialogResult> showDialog, UiThread uiThread)
        {
            _showDialog = showDialog;
            _uiThread = uiThread;
        }

        public void EditData<T>(string caption, T viewModel, object view, Action<T> onOk, IBlockingQueue<EditingViewModel<T>> editStartedQueue) where T : ViewModelBase
        {
            var editing = new EditingViewModel<T>(viewModel);
            _showDialog(editing);
            if (!editing.WaitClosed(TimeSpan.Zero) && editStartedQueue != null)
            {
                editStartedQueue.Enqueue(editing);
                if (_uiThread.IsCurrent)
                {
                    _uiThread.RunQueuedWorkUntil(() => editing.WaitClosed(TimeSpan.Zero), AnswerTimeout);
                }
                else
                {
                    editing.WaitClosed(AnswerTimeout);
                }
            }
            if (editing.Result == DialogResult.OK)
            {
                onOk(viewModel);
            }
        }
    }

    public abstract class DialogBasedRequesterBase<TEntity, TViewModel> : IEntityRequester<TEntity> where TViewModel : ViewModelBase
    {
        private readonly string _dialogCaption;
        private readonly IBlockingQueue<EditingViewModel<TViewModel>> _editsQueue;
        private readonly IDataEditDialogPresenter _dataEditDialogPresenter;

        protected DialogBasedRequesterBase(string dialogCaption, IDataEditDialogPresenter dataEditDialogPresenter)
            : this(dialogCaption, null, dataEditDialogPresenter)
        {
        }

        protected DialogBasedRequesterBase(string dialogCaption, IBlockingQueue<EditingViewModel<TViewModel>> editsQueue, IDataEditDialogPresenter dataEditDialogPresenter)
        {
            _dialogCaption = dialogCaption;
            _editsQueue = editsQueue;
            _dataEditDialogPresenter = dataEditDialogPresenter;
        }

        public void Request(Action<TEntity> entityProvidedContinuation, TEntity proposedEntityObject = default(TEntity))
        {
            _dataEditDialogPresenter.EditData(_dialogCaption, CreateViewModel(proposedEntityObject), (Func<FrameworkElement>)CreateView,
                viewModel => entityProvidedContinuation(GetSuccessResult(viewModel)), _editsQueue);
        }

        protected abstract FrameworkElement CreateView();

        protected abstract TViewModel CreateViewModel(TEntity proposedEntityObject = default(TEntity));

        protected abstract TEntity GetSuccessResult(TViewModel viewModel);
    }
}

namespace Enterprise.Ui.Mmc.Presentation
{
    using Enterprise.Ui.Mmc.Presentation.Dialogs;

    public class CancelableWindowsFormHostingWpfView : Form
    {
        public CancelableWindowsFormHostingWpfView(string title)
        {
            Text = title;
            DialogCloser = new FormCloser(this);
        }

        public IDialogCloser DialogCloser { get; private set; }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return new CommandSkeleton(() => DialogCloser.CloseWithResult(DialogResult.Cancel)); }
        }

        public object HostedViewModel { get; private set; }

        public void Initialize(UIElement view, object viewModel)
        {
            HostedViewModel = viewModel;
        }

        private sealed class FormCloser : IDialogCloser
        {
            private readonly Form _form;

            public FormCloser(Form form)
            {
                _form = form;
            }

            public void CloseWithResult(DialogResult result)
            {
                _form.DialogResult = result;
                _form.Close();
            }
        }
    }
}
