/*
 * Carries the dependencies of a report-generating task settings view model as one immutable
 * object: a subset validator, the report type and detail view model, a time source, the profile
 * centralization view model, an email configuration provider and its warning view model. The
 * constructor assigns each one to a get-only property without checking it, so callers receive the
 * values exactly as passed.
 */
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Enterprise.Common;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public sealed class ReportGeneratingTaskSettingsViewModelArguments
    {
        public ReportGeneratingTaskSettingsViewModelArguments(ISubsetValidator validator, ReportTypeAndDetalizationViewModel reportTypeAndDetalizationViewModel, ICurrentTimeProvider currentTimeProvider, ProfileCentralizationViewModel profileCentralization, EmailConfigurationWarningViewModel emailConfigurationWarningViewModel, IEmailConfigurationProvider configurationProvider)
        {
            ConfigurationProvider = configurationProvider;
            EmailConfigurationWarningViewModel = emailConfigurationWarningViewModel;
            Validator = validator;
            CurrentTimeProvider = currentTimeProvider;
            ReportTypeAndDetalizationViewModel = reportTypeAndDetalizationViewModel;
            ProfileCentralization = profileCentralization;
        }

        public ISubsetValidator Validator { get; private set; }

        public ReportTypeAndDetalizationViewModel ReportTypeAndDetalizationViewModel { get; private set; }

        public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

        /// <summary>
        /// Held as a ready-made child view model instance rather than a factory, so every settings
        /// view model built from the same arguments object shares it.
        /// </summary>
        public ProfileCentralizationViewModel ProfileCentralization { get; private set; }

        public IEmailConfigurationProvider ConfigurationProvider { get; private set; }

        public EmailConfigurationWarningViewModel EmailConfigurationWarningViewModel { get; private set; }
    }
}
