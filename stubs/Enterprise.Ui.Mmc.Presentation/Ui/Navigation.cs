// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel, .InputServices): wizard pages and their window, notifications and confirmations.
using System;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Dialogs.Closers;
using Enterprise.Ui.Mmc.Presentation.InputServices;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Microsoft.ManagementConsole.Advanced;

namespace Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel
{
    public enum NavigationWindowViewModelEvents
    {
        PageShown,
        WizardCancelled
    }

    public abstract class PageViewModel : ViewModelBase
    {
        protected PageViewModel()
            : this(new EmptyAsyncCommand(), new EmptyAsyncCommand())
        {
        }

        protected PageViewModel(IAsyncCommandExecuter load, IAsyncCommandExecuter submit)
        {
            Load = load;
            Submit = submit;
        }

        public IAsyncCommandExecuter Load { get; private set; }

        public IAsyncCommandExecuter Submit { get; private set; }

        public NavigationWindowViewModel Wizard { get; internal set; }

        public virtual bool IsNextEnabled
        {
            get { return true; }
        }

        public virtual bool IsBackEnabled
        {
            get { return true; }
        }

        public virtual bool SkipOnBack
        {
            get { return false; }
        }

        public virtual string NextCommandText
        {
            get { return null; }
        }

        public virtual void OnPageDisplayed()
        {
        }
    }

    public sealed class WizardPageDescriptor
    {
        public WizardPageDescriptor(PageViewModel page, Func<object> createView)
        {
            Page = page;
            CreateView = createView;
        }

        public PageViewModel Page { get; private set; }

        public Func<object> CreateView { get; private set; }
    }

    public sealed class NavigationWindowViewModelArguments
    {
        public NavigationWindowViewModelArguments(UserNotifier userNotifier, IDialogCloser dialogCloser, WizardPageDescriptor[] pages, IHelpExecuter helpExecuter, IResourceProvider resourceProvider, IComponentLogger<NavigationWindowViewModelEvents> logger)
        {
            UserNotifier = userNotifier;
            DialogCloser = dialogCloser;
            Pages = pages;
            Logger = logger;
        }

        public UserNotifier UserNotifier { get; private set; }

        public IDialogCloser DialogCloser { get; private set; }

        public WizardPageDescriptor[] Pages { get; private set; }

        public IComponentLogger<NavigationWindowViewModelEvents> Logger { get; private set; }
    }

    public class NavigationWindowViewModel : ViewModelBase
    {
        private readonly NavigationWindowViewModelArguments _arguments;
        private int _pageIndex = -1;

        public NavigationWindowViewModel(NavigationWindowViewModelArguments arguments)
        {
            _arguments = arguments;
            NextCommand = new CommandSkeleton(MoveNext, () => CurrentPage != null && CurrentPage.IsNextEnabled && CurrentPage.ValidationInformation.IsValid);
            BackCommand = new CommandSkeleton(MoveBack, () => _pageIndex > 0 && CurrentPage.IsBackEnabled);
            CancelCommand = new CommandSkeleton(Cancel);
        }

        public PageViewModel CurrentPage
        {
            get { return _pageIndex < 0 ? null : _arguments.Pages[_pageIndex].Page; }
        }

        public IRaisableCommand NextCommand { get; private set; }

        public IRaisableCommand BackCommand { get; private set; }

        public IRaisableCommand CancelCommand { get; private set; }

        public void MoveToFirstPage()
        {
            MoveTo(0);
        }

        protected virtual void Cancel()
        {
            _arguments.Logger.Write(NavigationWindowViewModelEvents.WizardCancelled);
            _arguments.DialogCloser.CloseWithResult(DialogResult.Cancel);
        }

        private void MoveNext()
        {
            var validation = CurrentPage.ValidationInformation;
            if (!validation.IsValid)
            {
                _arguments.UserNotifier.Notify(validation.Message);
                return;
            }
            if (_pageIndex == _arguments.Pages.Length - 1)
            {
                if (!CurrentPage.IsNextEnabled)
                {
                    return;
                }
                CurrentPage.Submit.Execute(null);
                _arguments.DialogCloser.CloseWithResult(DialogResult.OK);
                return;
            }
            MoveTo(_pageIndex + 1);
        }

        private void MoveBack()
        {
            var index = _pageIndex - 1;
            while (index > 0 && _arguments.Pages[index].Page.SkipOnBack)
            {
                index--;
            }
            MoveTo(index);
        }

        private void MoveTo(int index)
        {
            _pageIndex = index;
            CurrentPage.Wizard = this;
            CurrentPage.Load.Execute(null);
            _arguments.Logger.Write(NavigationWindowViewModelEvents.PageShown);
            OnPropertiesChanged();
            CurrentPage.OnPageDisplayed();
        }
    }

    public sealed class NavigationWindowViewModelWithCancelConfirmation : NavigationWindowViewModel
    {
        private readonly string _cancelConfirmationText;
        private readonly SilentableConfirmationRequester _confirmationRequester;
        private readonly Func<bool> _isConfirmationNeeded;

        public NavigationWindowViewModelWithCancelConfirmation(NavigationWindowViewModelArguments arguments, string cancelConfirmationText, SilentableConfirmationRequester confirmationRequester, Func<bool> isConfirmationNeeded)
            : base(arguments)
        {
            _cancelConfirmationText = cancelConfirmationText;
            _confirmationRequester = confirmationRequester;
            _isConfirmationNeeded = isConfirmationNeeded;
        }

        protected override void Cancel()
        {
            if (!_isConfirmationNeeded() || _confirmationRequester.Confirm(_cancelConfirmationText))
            {
                base.Cancel();
            }
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.InputServices
{
    public sealed class UserNotifier
    {
        private readonly IDialogPresenter _dialogPresenter;
        private readonly string _caption;

        public UserNotifier(IDialogPresenter dialogPresenter, string caption)
        {
            _dialogPresenter = dialogPresenter;
            _caption = caption;
        }

        public void Notify(string message)
        {
            _dialogPresenter.ShowDialog(new MessageBoxParameters { Caption = _caption, Text = message, Buttons = MessageBoxButtons.OK, Icon = MessageBoxIcon.Information });
        }
    }

    public sealed class SilentableConfirmationRequester
    {
        private readonly IDialogPresenter _dialogPresenter;

        public SilentableConfirmationRequester(IDialogPresenter dialogPresenter, IResourceProvider resourceProvider)
        {
            _dialogPresenter = dialogPresenter;
        }

        public bool Confirm(string message)
        {
            return _dialogPresenter.ShowDialog(new MessageBoxParameters { Text = message, Buttons = MessageBoxButtons.YesNo, Icon = MessageBoxIcon.Question, DefaultButton = MessageBoxDefaultButton.Button2 }) == DialogResult.Yes;
        }
    }
}
