/*
 * Quick-report properties for a single fixed server: the server name given at construction is used
 * for every report and the area is always Server, with validation and reset left to the base.
 */
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Configuration.SecurityForExchange.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public sealed class ServerQuickReportGeneratingPropertiesViewModel : QuickReportGeneratingPropertiesViewModelBase
	{
		private readonly string _serverName;

		public ServerQuickReportGeneratingPropertiesViewModel(QuickReportGeneratingPropertiesViewModelArguments arguments, string serverName)
			: base(arguments)
		{
			_serverName = serverName;
		}

		protected override string GetServerName()
		{
			return _serverName;
		}

		protected override ReportArea GetReportArea()
		{
			return ReportArea.Server;
		}
	}
}
