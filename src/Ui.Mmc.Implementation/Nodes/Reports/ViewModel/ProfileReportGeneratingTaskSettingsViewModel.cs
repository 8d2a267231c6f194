/*
 * Scheduled-task settings editor for a profile: server and area choice are handed to a
 * ReportAreaViewModel, which is seeded from the stored settings when the object is constructed.
 */
using Enterprise.Configuration.Validation;

using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Configuration.SecurityForExchange.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public sealed class ProfileReportGeneratingTaskSettingsViewModel : ReportGeneratingTaskSettingsViewModelBase
	{
		public ProfileReportGeneratingTaskSettingsViewModel(ReportGenerationTaskSettings settings, ReportGeneratingTaskSettingsViewModelArguments arguments, ReportAreaViewModel reportArea)
			: base(settings, arguments)
		{
			ReportArea = reportArea;
			// Loads the stored area and server into the shared area view model; GetSettings in the
			// base later reads them back through the two overrides below.
			ReportArea.Initialize(settings.ReportArea, settings.ServerIdentifier);
		}

		public ReportAreaViewModel ReportArea
		{
			get;
			private set;
		}

		public override ValidationResult ValidationInformation
		{
			get { return new [] { base.ValidationInformation, ReportArea.ValidationInformation }.Aggregate(); }
		}

		protected override string GetServerIdentifier()
		{
			return ReportArea.ServerName;
		}

		protected override ReportArea GetReportArea()
		{
			return ReportArea.ReportArea;
		}
	}
}
