/*
 * Keeps the chosen report type and detail level and exposes each as a localized enum selector for
 * the UI. The detail-level selector exists from construction. The report-type selector is only
 * built in ResetValues, which needs DeploymentInformation and runs from OnBatchLoaded, and it
 * offers only types whose product component is installed. Reset sets detail to Compact and type to
 * the first available of Antispam, AntivirusEws and AntivirusTransport.
 */
using System;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public sealed class ReportTypeAndDetalizationViewModel : ViewModelBase, IBatchLoadable
	{
		private EnumViewModel<ReportTypeAndDetalizationViewModel, ReportDetalization> _detailLevelViewModel;
		private EnumViewModel<ReportTypeAndDetalizationViewModel, ReportType> _reportTypeViewModel;
		private readonly IResourceProvider _resourceProvider;

		public ReportTypeAndDetalizationViewModel(IResourceProvider resourceProvider)
		{
			AdvancedGuard.CheckValuesNotNull(new { resourceProvider });
			_resourceProvider = resourceProvider;

			DetailLevelViewModel = new EnumViewModel<ReportTypeAndDetalizationViewModel, ReportDetalization>(model => model.DetailLevel, new AttributeBasedEnumValueLocalizer<ReportDetalization>(_resourceProvider));
			DetailLevelViewModel.UpdatePropertySource(this);
		}

		public ReportType ReportType
		{
			get;
			set;
		}

		public ReportDetalization DetailLevel
		{
			get;
			set;
		}

		public EnumViewModel<ReportTypeAndDetalizationViewModel, ReportDetalization> DetailLevelViewModel
		{
			get { return _detailLevelViewModel; }
			private set
			{
				_detailLevelViewModel = value;
				InvokePropertyChanged(() => DetailLevelViewModel);
			}
		}

		public EnumViewModel<ReportTypeAndDetalizationViewModel, ReportType> ReportTypeViewModel
		{
			get { return _reportTypeViewModel; }
			private set
			{
				_reportTypeViewModel = value;
				InvokePropertyChanged(() => ReportTypeViewModel);
			}
		}

		public IRenviliaDeploymentInformation DeploymentInformation
		{
			get;
			set;
		}

		public void ResetValues()
		{
			Guard.CheckTrue<ContractViolationException>(DeploymentInformation != null, () => new ContractViolationException("Object should be initialized through IBatchLoadable interface first."));

			DetailLevel = ReportDetalization.Compact;

			// Rebuilt on each reset with GetReportTypeAvailability as the filter, so the offered
			// types follow the current DeploymentInformation; assigning the property raises a
			// change notification for the new selector.
			ReportTypeViewModel = new EnumViewModel<ReportTypeAndDetalizationViewModel, ReportType>(
				model => model.ReportType,
				new AttributeBasedEnumValueLocalizer<ReportType>(_resourceProvider),
				GetReportTypeAvailability);
			ReportTypeViewModel.UpdatePropertySource(this);

			ReportTypeViewModel.SetValue(GetDefaultReportType());
		}

		/// <summary>
		/// Checks in a fixed priority order: with Antispam missing but both antivirus components
		/// installed, AntivirusEws is returned.
		/// </summary>
		public ReportType GetDefaultReportType()
		{
			if (GetReportTypeAvailability(ReportType.Antispam))
			{
				return ReportType.Antispam;
			}
			if (GetReportTypeAvailability(ReportType.AntivirusEws))
			{
				return ReportType.AntivirusEws;
			}
			if (GetReportTypeAvailability(ReportType.AntivirusTransport))
			{
				return ReportType.AntivirusTransport;
			}
			// Reached only when none of the three components is installed.
			throw new ArgumentOutOfRangeException("Non of product components installed.");
		}

		void IBatchLoadable.OnStartBatchLoading()
		{
		}

		void IBatchLoadable.OnBatchLoaded()
		{
			ResetValues();
		}

		private bool GetReportTypeAvailability(ReportType reportType)
		{
			// General is never available, and it is excluded before the conversion, which has no
			// case for it and would throw.
			return reportType != ReportType.General && DeploymentInformation.IsComponentInstalled(ConvertReportTypeToFeatureId(reportType));
		}

		private string ConvertReportTypeToFeatureId(ReportType reportType)
		{
			// Maps each reportable type to the component name passed to IsComponentInstalled; any
			// other value throws ArgumentOutOfRangeException.
			switch (reportType)
			{
				case ReportType.AntivirusEws:
					return "AntivirusEws";
				case ReportType.AntivirusTransport:
					return "AntivirusTransport";
				case ReportType.Antispam:
					return "Antispam";
				default:
					throw new ArgumentOutOfRangeException("reportType");
			}
		}
	}
}
