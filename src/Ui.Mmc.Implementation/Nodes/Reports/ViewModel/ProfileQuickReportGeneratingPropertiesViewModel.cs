/*
 * Quick-report properties for a profile-wide view: the server choice and report area come from an
 * injected ReportAreaViewModel, which the base class reads through the two overrides when
 * GetProperties builds the settings. Validation joins the base time-frame check with the area's
 * server-name check, and reset clears both.
 */
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Configuration.SecurityForExchange.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public class ProfileQuickReportGeneratingPropertiesViewModel : QuickReportGeneratingPropertiesViewModelBase
	{
		public ProfileQuickReportGeneratingPropertiesViewModel(QuickReportGeneratingPropertiesViewModelArguments arguments, ReportAreaViewModel reportArea)
			: base(arguments)
		{
			ReportArea = reportArea;
		}

		public ReportAreaViewModel ReportArea
		{
			get;
			private set;
		}

		public override ValidationResult ValidationInformation
		{
			get { return new[] { base.ValidationInformation, ReportArea.ValidationInformation }.Aggregate(); }
		}

		public override void ResetValues()
		{
			base.ResetValues();
			ReportArea.ResetValues();
		}

		protected override string GetServerName()
		{
			return ReportArea.ServerName;
		}

		protected override ReportArea GetReportArea()
		{
			return ReportArea.ReportArea;
		}
	}
}
