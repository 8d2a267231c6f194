/*
 * Builds settings view models for server-level report generation tasks. It matches the profile
 * variant, except that a server-name function is passed instead of a report area. Each view model
 * gets a rule that the task name is not blank. That rule, like every other validation, is checked
 * again whenever any property changes.
 */
using System;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public sealed class ServerReportGeneratingTaskSettingsViewModelFactory : ReportGeneratingTaskSettingsViewModelFactoryBase
    {
        private readonly ReportTypeAndDetalizationViewModel _reportTypeAndDetalization;
        private readonly Func<string> _getServerName;
        private readonly IResourceProvider _resourceProvider;

        public ServerReportGeneratingTaskSettingsViewModelFactory(ISubsetValidator validator, ICurrentTimeProvider currentTimeProvider, ProfileCentralizationViewModel profileCentralization, IEmailConfigurationProvider emailConfigurationProvider, EmailConfigurationWarningViewModel emailConfigurationWarningViewModel, ReportTypeAndDetalizationViewModel reportTypeAndDetalization, Func<string> getServerName, IResourceProvider resourceProvider)
            : base(validator, currentTimeProvider, profileCentralization, emailConfigurationProvider, emailConfigurationWarningViewModel)
        {
            _reportTypeAndDetalization = reportTypeAndDetalization;
            _getServerName = getServerName;
            _resourceProvider = resourceProvider;
        }

        public override ReportGeneratingTaskSettingsViewModelBase Create(ReportGenerationTaskSettings settings)
        {
            // getServerName is passed uncalled, so the view model decides when to ask for the
            // server name.
            var viewModel = new ServerReportGeneratingTaskSettingsViewModel(settings, new ReportGeneratingTaskSettingsViewModelArguments(Validator, _reportTypeAndDetalization, CurrentTimeProvider, ProfileCentralization, EmailConfigurationWarningViewModel, EmailConfigurationProvider), _getServerName);
            // The lambda reads viewModel.Name each time it runs, so an edited name is checked as
            // it now stands.
            viewModel.ValidationViewModel.AddValidation(() => viewModel.Name.IsNotBlank(), _resourceProvider.GetString_Report_TaskNameMustBeSet());
            // Any PropertyChanged, whatever its name, triggers a full Validate pass.
            viewModel.PropertyChanged += delegate { viewModel.ValidationViewModel.Validate(); };
            return viewModel;
        }
    }
}
