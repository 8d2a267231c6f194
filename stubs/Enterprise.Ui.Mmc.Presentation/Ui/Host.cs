// Stand-in for the maker's framework (Enterprise.Ui.Mmc): the host of a result pane inside an MMC scope node, and the console's services.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Action = System.Action;
using Microsoft.ManagementConsole.Advanced;

namespace Enterprise.Ui.Mmc
{
    public interface IMmcControlHost
    {
        event Action Showing;

        event Action Hiding;

        event Action Saving;

        void SelectNode(ScopeNode node);

        void SubscribeOnRefreshing(Action refresh);
    }

    public interface IHelpExecuter
    {
    }

    public sealed class HelpExecuter : IHelpExecuter
    {
        public HelpExecuter(HelpPresenting.IHelpPresenter helpPresenter)
        {
        }
    }

    public class ResultPaneNode : ScopeNode, IMmcControlHost
    {
        private readonly List<Action> _refreshing = new List<Action>();

        public event Action Showing = delegate { };

        public event Action Hiding = delegate { };

        public event Action Saving = delegate { };

        public object PaneViewModel { get; set; }

        public object ErrorPaneViewModel { get; set; }

        public Presentation.AsyncOperations.IAsyncCommandExecuter LoadCommand { get; set; }

        public Presentation.AsyncOperations.IAsyncCommandExecuter SaveCommand { get; set; }

        public Func<object> ViewFactory { get; set; }

        public object CreateView()
        {
            return ViewFactory == null ? null : ViewFactory();
        }

        public void SelectNode(ScopeNode node)
        {
            SnapIn.SelectScopeNode(node);
        }

        public void SubscribeOnRefreshing(Action refresh)
        {
            _refreshing.Add(refresh);
        }

        public void Apply()
        {
            Saving();
        }

        protected override void OnShow()
        {
            Showing();
        }

        protected override void OnHide()
        {
            Hiding();
        }

        protected override void OnRefresh()
        {
            foreach (var refresh in _refreshing.ToArray())
            {
                refresh();
            }
        }
    }
}

namespace Enterprise.Ui.Mmc.ConnectionManagement
{
    public sealed class ConnectionAddingEventArgs : EventArgs
    {
        public ConnectionAddingEventArgs(string serverName)
        {
            ServerName = serverName;
        }

        public string ServerName { get; private set; }

        public bool Cancel { get; set; }
    }

    public sealed class ConnectionManager
    {
        public event EventHandler<ConnectionAddingEventArgs> ConnectionAdding = delegate { };

        public event Action<string> ConnectionAdded = delegate { };

        public bool AddConnection(string serverName)
        {
            var args = new ConnectionAddingEventArgs(serverName);
            ConnectionAdding(this, args);
            if (args.Cancel)
            {
                return false;
            }
            ConnectionAdded(serverName);
            return true;
        }
    }
}

namespace Enterprise.Ui.Mmc.HelpPresenting
{
    public interface IHelpPresenter
    {
        void ShowHelpTopic(string topic);
    }
}

namespace Enterprise.Ui.Mmc.InputServices
{
    public enum ConfirmationDefaultMessageBoxButton
    {
        FirstButton,
        SecondButton,
        Button1 = FirstButton,
        Yes = FirstButton,
        No = SecondButton
    }

    public interface IConfirmationRequester
    {
        void RequestConfirmation(string message, Action onConfirmed);

        void RequestConfirmation(string message, Action onConfirmed, ConfirmationDefaultMessageBoxButton defaultButton);

        bool RequestConfirmation(string message, ConfirmationDefaultMessageBoxButton defaultButton);
    }

    public sealed class MessageBoxConfirmationRequester : IConfirmationRequester
    {
        private readonly Func<MessageBoxParameters, DialogResult> _showMessageBox;
        private readonly string _caption;

        public MessageBoxConfirmationRequester(Func<MessageBoxParameters, DialogResult> showMessageBox, string caption)
        {
            _showMessageBox = showMessageBox;
            _caption = caption;
        }

        public void RequestConfirmation(string message, Action onConfirmed)
        {
            RequestConfirmation(message, onConfirmed, ConfirmationDefaultMessageBoxButton.FirstButton);
        }

        public void RequestConfirmation(string message, Action onConfirmed, ConfirmationDefaultMessageBoxButton defaultButton)
        {
            if (RequestConfirmation(message, defaultButton))
            {
                onConfirmed();
            }
        }

        public bool RequestConfirmation(string message, ConfirmationDefaultMessageBoxButton defaultButton)
        {
            var answer = _showMessageBox(new MessageBoxParameters
            {
                Caption = _caption,
                Text = message,
                Buttons = MessageBoxButtons.YesNo,
                Icon = MessageBoxIcon.Question,
                DefaultButton = defaultButton == ConfirmationDefaultMessageBoxButton.SecondButton ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1
            });
            return answer == DialogResult.Yes;
        }
    }
}
