/*
 * Edits a stored report generation task. The constructor copies name, enabled flag, report type
 * and detail level out of a ReportGenerationTaskSettings object into bindable properties, and
 * wraps its schedule and sending settings in child view models. GetSettings writes the edited
 * values back into that same object and returns it, with subclasses supplying the server
 * identifier and report area. Validation reports only the error string held by
 * ValidationViewModel.
 */
using Enterprise.Common;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Configuration.SecurityForExchange.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public abstract class ReportGeneratingTaskSettingsViewModelBase : ViewModelBase
	{
		private string _name;
		private bool _isScheduleEnabled;
		/// <summary>
		/// The same instance received in the constructor; GetSettings mutates it and returns it
		/// rather than creating a new object.
		/// </summary>
		private readonly ReportGenerationTaskSettings _settings;
		private readonly ICurrentTimeProvider _currentTimeProvider;

		protected abstract string GetServerIdentifier();
		protected abstract ReportArea GetReportArea();

		protected ReportGeneratingTaskSettingsViewModelBase(ReportGenerationTaskSettings settings, ReportGeneratingTaskSettingsViewModelArguments arguments)
		{
			_settings = settings;
			_currentTimeProvider = arguments.CurrentTimeProvider;

			Schedule = new ScheduleViewModel(settings.ReportGenerationTaskScheduleSettings, true, false);
			ReportSendingSettings = new ReportSendingSettingsViewModel(settings, arguments.Validator, arguments.EmailConfigurationWarningViewModel, arguments.ConfigurationProvider);
			ReportTypeAndDetalization = arguments.ReportTypeAndDetalizationViewModel;
			ProfileCentralization = arguments.ProfileCentralization;

			Name = settings.Name;
			IsScheduleEnabled = settings.IsEnabled;
			ReportTypeAndDetalization.DetailLevel = settings.ReportDetalization;
			// New tasks ignore the stored type and take the first available one from
			// GetDefaultReportType, which throws if no reportable component is installed.
			ReportTypeAndDetalization.ReportType = settings.IsNew ? ReportTypeAndDetalization.GetDefaultReportType() : settings.ReportType;
			ValidationViewModel = new ValidationViewModel(true);
		}

		public ValidationViewModel ValidationViewModel
		{
			get;
			private set;
		}

		public override ValidationResult ValidationInformation
		{
			get
			{
				// A null or blank error string yields a ValidationResult constructed with no
				// message.
				if (ValidationViewModel.ErrorString.IsNotBlank())
				{
					return new ValidationResult(ValidationViewModel.ErrorString);
				}
				return new ValidationResult();
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					InvokePropertyChanged(() => Name);
				}
			}
		}

		public bool IsScheduleEnabled
		{
			get { return _isScheduleEnabled; }
			set
			{
				if (_isScheduleEnabled != value)
				{
					_isScheduleEnabled = value;
					InvokePropertyChanged(() => IsScheduleEnabled);
				}
			}
		}

		public ReportTypeAndDetalizationViewModel ReportTypeAndDetalization
		{
			get;
			private set;
		}

		public ReportSendingSettingsViewModel ReportSendingSettings
		{
			get;
			private set;
		}

		public ScheduleViewModel Schedule
		{
			get;
			private set;
		}

		public ProfileCentralizationViewModel ProfileCentralization
		{
			get;
			private set;
		}

		public ReportGenerationTaskSettings GetSettings()
		{
			// Server identifier and area come from the subclass hooks, so they reflect the current
			// selection at the time of the call.
			_settings.ServerIdentifier = GetServerIdentifier();
			_settings.Name = Name;
			_settings.IsEnabled = IsScheduleEnabled;
			_settings.ReportType = ReportTypeAndDetalization.ReportType;
			_settings.ReportDetalization = ReportTypeAndDetalization.DetailLevel;
			_settings.ReportArea = GetReportArea();
			// Stamps the schedule with the current UTC time on every call, even when nothing was
			// edited.
			_settings.ReportGenerationTaskScheduleSettings.ModificationTime = _currentTimeProvider.GetCurrentUtcTime();

			return _settings;
		}
	}
}
