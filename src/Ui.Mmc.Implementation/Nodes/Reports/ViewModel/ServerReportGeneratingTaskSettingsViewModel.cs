/*
 * Task-settings editor for one server. The area is always Server, and the server identifier comes
 * from calling the supplied delegate each time GetSettings runs, so it reflects the value at save
 * time rather than at construction.
 */
using System;
using Enterprise.Configuration.Validation;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Configuration.SecurityForExchange.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public class ServerReportGeneratingTaskSettingsViewModel : ReportGeneratingTaskSettingsViewModelBase
	{
		private readonly Func<string> _getServerName;

		public ServerReportGeneratingTaskSettingsViewModel(ReportGenerationTaskSettings settings, ReportGeneratingTaskSettingsViewModelArguments arguments, Func<string> getServerName)
			: base(settings, arguments)
		{
			_getServerName = getServerName;
		}

		protected override string GetServerIdentifier()
		{
			return _getServerName.Invoke();
		}

		protected override ReportArea GetReportArea()
		{
			return ReportArea.Server;
		}
	}
}
