// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel): whether a scheduled report is mailed, and the warning when mail is not set up.
using Enterprise.Configuration.Subsets.Statistics;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel
{
    public sealed class ReportSendingSettingsViewModel : ViewModelBase
    {
        private readonly IReportGenerationTaskSettingsBase _settings;

        public ReportSendingSettingsViewModel(IReportGenerationTaskSettingsBase settings, ISubsetValidator validator, EmailConfigurationWarningViewModel warning, IEmailConfigurationProvider configurationProvider)
        {
            _settings = settings;
            Warning = warning;
        }

        public EmailConfigurationWarningViewModel Warning { get; private set; }

        public bool SendToAdministrator
        {
            get { return _settings.EmailSendingSettings.SendToAdministrator; }
            set { _settings.EmailSendingSettings.SendToAdministrator = value; }
        }
    }
}
