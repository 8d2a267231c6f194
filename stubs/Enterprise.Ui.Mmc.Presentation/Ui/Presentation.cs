// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation): view factories, action-pane items, periodic refresh, converters.
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using Enterprise.Common.Threading;

namespace Enterprise.Ui.Mmc.Presentation
{
    public interface IViewFactory
    {
    }

    public interface IEmailConfigurationProvider
    {
        event Action OnConfigurationChanged;
    }
}

namespace Enterprise.Ui.Mmc.Presentation.MmcActions
{
    public class MmcActionsPaneItem
    {
        private readonly Microsoft.ManagementConsole.Action _action;
        private readonly Microsoft.ManagementConsole.ScopeNode _node;
        private readonly Action _execute;
        private bool _visible;

        public MmcActionsPaneItem(string displayName, int imageIndex, Microsoft.ManagementConsole.ScopeNode node, Action execute)
        {
            _action = new Microsoft.ManagementConsole.Action { DisplayName = displayName, ImageIndex = imageIndex, Tag = this };
            _node = node;
            _execute = execute;
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                _node.ActionsPaneItems.Remove(_action);
                if (value)
                {
                    _node.ActionsPaneItems.Add(_action);
                }
            }
        }

        public void Execute()
        {
            _execute();
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.ResultPane
{
    public sealed class PeriodicTriggerer
    {
        private readonly IMmcControlHost _host;
        private readonly ISynchronizationContext _uiContext;
        private readonly IDelayedJobExecuter _delayedJobExecuter;

        public PeriodicTriggerer(IMmcControlHost host, ISynchronizationContext uiContext, IDelayedJobExecuter delayedJobExecuter)
        {
            _host = host;
            _uiContext = uiContext;
            _delayedJobExecuter = delayedJobExecuter;
        }

        public void SetToPeriodicallyTriggerInUiThreadWhilePageShowing(Action trigger, TimeSpan period)
        {
            ICancelableDelayedJob job = null;
            Action schedule = null;
            schedule = () => job = _delayedJobExecuter.AddDelayedJob(period, () => _uiContext.Post(() =>
            {
                trigger();
                schedule();
            }));
            _host.Showing += () => schedule();
            _host.Hiding += () =>
            {
                if (job != null)
                {
                    job.Cancel();
                }
            };
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Converters
{
    public sealed class EnumToVisibilityConverter : IValueConverter
    {
        public EnumToVisibilityConverter()
        {
            NotPresentVisibility = Visibility.Collapsed;
        }

        public Visibility NotPresentVisibility { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var names = ((string)parameter).Split(',');
            return Array.Exists(names, name => name.Trim() == value.ToString()) ? Visibility.Visible : NotPresentVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
