// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Logging, .Proxy; Enterprise.Configuration.Subsets.Logging): the logging and log folder settings, their viewmodels and the proxy settings viewmodel.
using System.Diagnostics;
using System.Windows.Input;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Subsets.Logging;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Configuration.Subsets.Logging
{
    public interface ITraceSettingsSubset
    {
        bool IsEnabled { get; set; }

        TraceLevel Level { get; set; }
    }

    public interface ILogFolderSubset
    {
        string Folder { get; set; }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Logging.ViewModel
{
    public sealed class LoggingViewModel<TDeploymentInformation> : ViewModelBase where TDeploymentInformation : class, IDeploymentInformation
    {
        private ITraceSettingsSubset _traceSettings;

        public TDeploymentInformation DeploymentInformation { get; set; }

        public ITraceSettingsSubset TraceSettings
        {
            get { return _traceSettings; }
            set
            {
                _traceSettings = value;
                OnPropertiesChanged();
            }
        }
    }

    public sealed class LogFolderViewModel : ViewModelBase
    {
        private ILogFolderSubset _logFolder;

        public LogFolderViewModel(IUserFolderRequester folderRequester)
        {
            BrowseCommand = new CommandSkeleton(() => folderRequester.RequestFolder(folder => Folder = folder, true));
        }

        public ICommand BrowseCommand { get; private set; }

        public ILogFolderSubset LogFolder
        {
            get { return _logFolder; }
            set
            {
                _logFolder = value;
                OnPropertiesChanged();
            }
        }

        public string Folder
        {
            get { return _logFolder.Folder; }
            set
            {
                _logFolder.Folder = value;
                OnThisPropertyChanged();
            }
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Proxy
{
    public sealed class ProxySettingViewModel : ViewModelBase
    {
    }
}
