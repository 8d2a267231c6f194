/*
 * Forms the base for factories that turn a ReportGenerationTaskSettings into a task settings view
 * model. The constructor keeps the shared validation, time, profile centralization and e-mail
 * configuration dependencies. Derived factories read these through protected getters when they
 * implement Create.
 */
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;
using Enterprise.Configuration.Validation;
using Enterprise.Common;
using Ui.Mmc.Implementation.Configuration;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Configuration;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Subsets.Notifications;
using Enterprise.Configuration.Subsets.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public abstract class ReportGeneratingTaskSettingsViewModelFactoryBase
    {
        /// <summary>
        /// Each derived factory decides which concrete view model to build for the given settings.
        /// </summary>
        public abstract ReportGeneratingTaskSettingsViewModelBase Create(ReportGenerationTaskSettings settings);

        /// <summary>
        /// Protected, so only derived factories construct it. Unlike the argument classes nearby,
        /// nothing is null-checked here, so a derived factory receives whatever its caller passed.
        /// </summary>
        protected ReportGeneratingTaskSettingsViewModelFactoryBase(ISubsetValidator validator, ICurrentTimeProvider currentTimeProvider, ProfileCentralizationViewModel profileCentralization, IEmailConfigurationProvider emailConfigurationProvider, EmailConfigurationWarningViewModel emailConfigurationWarningViewModel)
        {
            EmailConfigurationWarningViewModel = emailConfigurationWarningViewModel;
            EmailConfigurationProvider = emailConfigurationProvider;
            Validator = validator;
            CurrentTimeProvider = currentTimeProvider;
            ProfileCentralization = profileCentralization;
        }

        protected ISubsetValidator Validator { get; private set; }

        protected ICurrentTimeProvider CurrentTimeProvider { get; private set; }

        protected ProfileCentralizationViewModel ProfileCentralization { get; private set; }

        protected IEmailConfigurationProvider EmailConfigurationProvider { get; private set; }

        protected EmailConfigurationWarningViewModel EmailConfigurationWarningViewModel { get; private set; }
    }
}
