using Enterprise.Common;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public sealed class ProfileReportGeneratingTaskSettingsViewModelFactory : ReportGeneratingTaskSettingsViewModelFactoryBase
    {
        private readonly ReportTypeAndDetalizationViewModel _reportTypeAndDetalization;
        private readonly ReportAreaViewModel _reportArea;

        public ProfileReportGeneratingTaskSettingsViewModelFactory(ISubsetValidator validator, ICurrentTimeProvider currentTimeProvider, ProfileCentralizationViewModel profileCentralization, IEmailConfigurationProvider emailConfigurationProvider, EmailConfigurationWarningViewModel emailConfigurationWarningViewModel, ReportTypeAndDetalizationViewModel reportTypeAndDetalization, ReportAreaViewModel reportArea)
            : base(validator, currentTimeProvider, profileCentralization, emailConfigurationProvider, emailConfigurationWarningViewModel)
        {
            _reportTypeAndDetalization = reportTypeAndDetalization;
            _reportArea = reportArea;
        }

        public override ReportGeneratingTaskSettingsViewModelBase Create(ReportGenerationTaskSettings settings)
        {
            return new ProfileReportGeneratingTaskSettingsViewModel(settings, new ReportGeneratingTaskSettingsViewModelArguments(Validator, _reportTypeAndDetalization, CurrentTimeProvider, ProfileCentralization, EmailConfigurationWarningViewModel, EmailConfigurationProvider), _reportArea);
        }
    }
}
