/*
 * Collects the inputs for an on-demand report and turns them into a ReportGeneratingProperties
 * object. Subclasses decide which server and report area are used through the two abstract hooks.
 * The base supplies report type, detail level, time frame, a generated report name and the UTC
 * offset of the injected time provider. Callers should check validation before calling
 * GetProperties, because settings are refused while validation fails.
 */
using System;

using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Enterprise.Common;

using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Common.Statistics;
using Configuration.SecurityForExchange.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public abstract class QuickReportGeneratingPropertiesViewModelBase : ViewModelBase
	{
		private readonly IReportFullNameGenerator _reportFullNameGenerator;
		private readonly ICurrentTimeProvider _currentTimeProvider;

		protected abstract string GetServerName();
		protected abstract ReportArea GetReportArea();

		protected QuickReportGeneratingPropertiesViewModelBase(QuickReportGeneratingPropertiesViewModelArguments arguments)
		{
			ReportTypeAndDetalization = arguments.ReportTypeAndDetalization;
			ReportGeneratingTimeFrame = arguments.ReportGeneratingTimeFrame;
			ProfileCentralization = arguments.ProfileCentralization;
			_reportFullNameGenerator = arguments.ReportFullNameGenerator;
			_currentTimeProvider = arguments.CurrentTimeProvider;
		}

		public ReportTypeAndDetalizationViewModel ReportTypeAndDetalization
		{
			get;
			private set;
		}

		public ReportGeneratingTimeFrameViewModel ReportGeneratingTimeFrame
		{
			get;
			private set;
		}

		public ProfileCentralizationViewModel ProfileCentralization
		{
			get;
			private set;
		}

		public override ValidationResult ValidationInformation
		{
			// Only the time frame is checked here; subclasses that add inputs, such as a report
			// area, combine their own result with this one.
			get { return ReportGeneratingTimeFrame.ValidationInformation; }
		}

		public ReportGeneratingProperties GetProperties()
		{
			return new ReportGeneratingProperties(GetQuickReportSettings(), GetServerName());
		}

		/// <summary>
		/// Profile centralization is not reset here; subclasses override this to reset their extra
		/// inputs as well.
		/// </summary>
		public virtual void ResetValues()
		{
			ReportTypeAndDetalization.ResetValues();
			ReportGeneratingTimeFrame.ResetValues();
		}

		private QuickReportSettings GetQuickReportSettings()
		{
			// Throws InvalidOperationException while validation fails, so GetProperties cannot
			// yield settings built from incomplete input.
			Guard.CheckTrue<InvalidOperationException>(IsValidationSucceeded, () => new InvalidOperationException("Incomplete report generating settings."));

			// The UTC offset is passed as ticks; for a provider at UTC+3 that is 3 ×
			// 36,000,000,000 = 108,000,000,000.
			return new QuickReportSettings(
				_reportFullNameGenerator.GenerateReportFullName(ReportTypeAndDetalization.ReportType),
				ReportTypeAndDetalization.ReportType, ReportTypeAndDetalization.DetailLevel,
				ReportGeneratingTimeFrame.FromDate, ReportGeneratingTimeFrame.ToDate,
				_currentTimeProvider.GetUtcOffset().Ticks,
				GetReportArea());
		}
	}
}
