/*
 * Builds settings view models for profile-level report generation tasks. The base class's
 * validator, time provider, centralization and email dependencies are bundled with the report type
 * view model into a shared arguments object. The report area view model is passed as the extra
 * argument. Each view model gets a non-blank task name rule that is checked again on every
 * property change.
 */
using Enterprise.Common;
using Enterprise.Common.Localizing;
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
        private readonly IResourceProvider _resourceProvider;

        public ProfileReportGeneratingTaskSettingsViewModelFactory(ISubsetValidator validator, ICurrentTimeProvider currentTimeProvider, ProfileCentralizationViewModel profileCentralization, IEmailConfigurationProvider emailConfigurationProvider, EmailConfigurationWarningViewModel emailConfigurationWarningViewModel, ReportTypeAndDetalizationViewModel reportTypeAndDetalization, ReportAreaViewModel reportArea, IResourceProvider resourceProvider)
            : base(validator, currentTimeProvider, profileCentralization, emailConfigurationProvider, emailConfigurationWarningViewModel)
        {
            _reportTypeAndDetalization = reportTypeAndDetalization;
            _reportArea = reportArea;
            _resourceProvider = resourceProvider;
        }

        public override ReportGeneratingTaskSettingsViewModelBase Create(ReportGenerationTaskSettings settings)
        {
            // The same report type and area view model instances are handed to every view model
            // this factory creates.
            var viewModel = new ProfileReportGeneratingTaskSettingsViewModel(settings, new ReportGeneratingTaskSettingsViewModelArguments(Validator, _reportTypeAndDetalization, CurrentTimeProvider, ProfileCentralization, EmailConfigurationWarningViewModel, EmailConfigurationProvider), _reportArea);
            // The rule is a lambda over viewModel, so each check reads the current Name rather
            // than the value at creation time.
            viewModel.ValidationViewModel.AddValidation(() => viewModel.Name.IsNotBlank(), _resourceProvider.GetString_Report_TaskNameMustBeSet());
            // Any change, not just one to Name, re-runs every validation added to
            // ValidationViewModel.
            viewModel.PropertyChanged += delegate { viewModel.ValidationViewModel.Validate(); };
            return viewModel;
        }
    }
}
