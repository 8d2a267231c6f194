/*
 * Holds the dashboard's display state for a server or availability group and refreshes it from an
 * IDashboardDataProvider. The constructor wires in the services, derives navigation availability
 * from the user roles, and creates the license and statistics child view models. Loading runs
 * through DataLoader: its base class asks for a data applier, and FetchDashboardDataFromServer
 * fetches the data at that moment and returns a closure. That closure calls RefreshInformation,
 * which pushes the data into the header, server names, component lists, license, database statuses
 * and statistics. Plain auto-properties are announced together by OnPropertiesChanged at the end
 * of a refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Dashboard;
using Configuration.SecurityForExchange;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.Updater;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Ui.Mmc.Common.Dashboard.ViewModel;
using Ui.Mmc.Implementation.Nodes.Updater.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
	public sealed class DashboardViewModel : ViewModelBase
	{
		public DashboardViewModel(IResourceProvider resourceProvider, 
		                          DateTimeFormatInfo dateTimeFormatInfo, 
		                          IDashboardDataProvider dashboardDataProvider, 
		                          IUiJobExecuter uiJobExecuter, 
		                          IResultPaneNavigationManager resultPaneNavigationManager, 
		                          IProductUserRoles productUserRoles, 
		                          IBasesAgeStatusCalculator antivirusBasesAgeStatusCalculator, 
		                          IBasesAgeStatusCalculator antispamBasesAgeStatusCalculator)
		{
			_resourceProvider = resourceProvider;
			_dashboardDataProvider = dashboardDataProvider;
			_uiJobExecuter = uiJobExecuter;
			_resultPaneNavigationManager = resultPaneNavigationManager;
			_antivirusBasesAgeStatusCalculator = antivirusBasesAgeStatusCalculator;
			_antispamBasesAgeStatusCalculator = antispamBasesAgeStatusCalculator;
			// This flag is set before the license view model is built, because
			// CreateBaseLicenseViewModel reads it.
			AreNavigationCommandsAvailable = productUserRoles.IsNavigationAllowed();
			BaseLicense = CreateBaseLicenseViewModel();
			ComponentStatistics = new DashboardStatisticsViewModel(resourceProvider, dateTimeFormatInfo);
			ProtectionSettingsActivator = new CommandSkeleton(_resultPaneNavigationManager.NavigateToProtectionPane);
			ProfilesPaneActivator = new CommandSkeleton(_resultPaneNavigationManager.NavigateToProfilesPane);
			// Gives the dashboard a header before any data arrives; a null name selects the
			// no-profile string.
			UpdateProfileHeader(null);
		}

		public string ProfileHeader { get; private set; }
		public string InstanceName { get; private set; }
		public string InstanceTitle { get; private set; }
		public string ServerName { get; private set; }

		/// <summary>
		/// Raises its own change notification because it is set through ServerInformationSubset,
		/// outside a refresh.
		/// </summary>
		public string ProductVersion
		{
			get { return _productVersion; }
			private set
			               	{
				_productVersion = value;
				OnThisPropertyChanged("ProductVersion");
			}
		}

		/// <summary>
		/// Computed from the current ComponentsErrors on each read. No code in this class raises a
		/// change for it by name.
		/// </summary>
		public bool HaveComponentsErrors
		{
			get { return ComponentsErrors.Any(); }
		}

		public DashboardLicenseViewModel BaseLicense { get; private set; }

		public DashboardStatisticsViewModel ComponentStatistics { get; private set; }
		
		/// <summary>
		/// These collections stay the same instances for binding; a refresh replaces or clears
		/// their content rather than the collections themselves.
		/// </summary>
		public ObservableCollection<NamedComponentProtectionStateViewModel> ProductComponents { get; } = new ObservableCollection<NamedComponentProtectionStateViewModel>();

		public ObservableCollection<ComponentErrorViewModel> ComponentsErrors { get; } = new ObservableCollection<ComponentErrorViewModel>();

		public ObservableCollection<DashboardDatabaseStatusViewModel> DatabaseUpdateStatuses { get; } = new ObservableCollection<DashboardDatabaseStatusViewModel>();
		public ICommand ProtectionSettingsActivator { get; private set; }
		public ICommand ProfilesPaneActivator { get; private set; }

		/// <summary>
		/// Reading this property throws NotSupportedException. Setting it turns Version into
		/// ProductVersion with a v. prefix, so a Version of 8.1.453 gives v.8.1.453.
		/// </summary>
		public IServerInformationSubset ServerInformationSubset
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				ProductVersion = "v." + value.Version;
			}
		}

		public IRenviliaDeploymentInformation DeploymentInformation { [return: NullIsOk] get; set; }

		public bool AreNavigationCommandsAvailable { get; private set; }

		/// <summary>
		/// Each read creates a new DataLoader bound to this dashboard and to the UI job executer.
		/// </summary>
		public ILoader DashboardDataLoader
		{
			get { return new DataLoader(this, _uiJobExecuter); }
		}

		/// <summary>
		/// Calls the provider right away, when the loader asks for the applier. Only applying the
		/// data is deferred to the returned action.
		/// </summary>
		private Action FetchDashboardDataFromServer()
		{
			DashboardData dashboardData = _dashboardDataProvider.ProvideData();

			return () => RefreshInformation(dashboardData);
		}

		/// <summary>
		/// Order matters: PropagateServerInformation must run before the statistics step, which
		/// uses ServerName for a standalone server. An unknown configuration type throws there and
		/// skips every later step.
		/// </summary>
		private void RefreshInformation(DashboardData dashboardData)
		{
			UpdateProfileHeader(dashboardData.ProfileName);
			PropagateServerInformation(dashboardData.DeploymentDetails);
			PropagateProductComponentStates(dashboardData.DeploymentDetails);
			BaseLicense.PropagateLicensingDetails(dashboardData.BaseLicensingDetails);
			PropagateDatabaseUpdateStatuses(dashboardData);
			// For a DataAvailabilityGroup the statistics are labelled with the cluster name;
			// otherwise they use ServerName, the canonical host name.
			ComponentStatistics.PropagateStatisticsDetails(
				dashboardData.StatisticsDetails,
				dashboardData.DeploymentDetails,
				dashboardData.DeploymentDetails.MailboxConfigurationType == MailboxConfigurationType.DataAvailabilityGroup
					? dashboardData.DeploymentDetails.DagClusterName
					: ServerName);
			// The auto-properties set above raise no notifications of their own, so one combined
			// change event is raised at the end.
			OnPropertiesChanged();
		}

		private void UpdateProfileHeader([NullIsOk] string profileName)
		{
			// Both null and empty names select the no-profile string; any other name is inserted
			// into the profile header text.
			ProfileHeader = string.IsNullOrEmpty(profileName) ? _resourceProvider.GetString_Profile_ServerProfiless() : _resourceProvider.GetString_Profile_ServerProfile(profileName);
		}

		/// <summary>
		/// Standalone and DataAvailabilityGroup both set ServerName to the host name. They differ
		/// in InstanceName, which is the host name for one and the cluster name for the other, and
		/// in the instance title.
		/// </summary>
		private void PropagateServerInformation(ProductDeploymentDetails deploymentDetails)
		{
			switch (deploymentDetails.MailboxConfigurationType)
			{
				case MailboxConfigurationType.Standalone:
					ServerName = deploymentDetails.CanonicalServerHostName;
					InstanceName = deploymentDetails.CanonicalServerHostName;
					InstanceTitle = _resourceProvider.GetString_Server_GeneralServerName();
					break;
				case MailboxConfigurationType.DataAvailabilityGroup:
					ServerName = deploymentDetails.CanonicalServerHostName;
					InstanceName = deploymentDetails.DagClusterName;
					InstanceTitle = _resourceProvider.GetString_Common_DataAvailabilityGroupAbbreviation();
					break;
				default:
					throw new InvalidOperationException("exchangeServerEnvironment returned unknown MailboxConfigurationType " +
						deploymentDetails.MailboxConfigurationType);
			}
		}

		private void PropagateProductComponentStates(ProductDeploymentDetails deploymentDetails)
		{
			// Components in the Absent state are dropped; components in every other state stay in
			// the list.
			ProductComponents.ReplaceContentWithRange((from component in EnumerateComponents(deploymentDetails)
			                                          where component.State != ProductComponentState.Absent
			                                          select component).ToList());
			PropagateComponentErrors(deploymentDetails);
		}

		/// <summary>
		/// Lists antispam, transport antivirus, mailbox antivirus and attachment filtering. The
		/// error checks cover SQL Server instead of attachment filtering.
		/// </summary>
		private IEnumerable<NamedComponentProtectionStateViewModel> EnumerateComponents(ProductDeploymentDetails deploymentDetails)
		{
			yield return CreateComponentState(_resourceProvider.GetString_Antispam_Component(), deploymentDetails.Antispam.State);
			yield return CreateComponentState(_resourceProvider.GetString_Antivirus_TransportAgent(), deploymentDetails.TransportAntivirus.State);
			yield return CreateComponentState(_resourceProvider.GetString_Antivirus_VsapiAgent(), deploymentDetails.MailboxAntivirus.State);
			yield return CreateComponentState(_resourceProvider.GetString_Dashboard_AttachmentFilteringModule(), deploymentDetails.AttachmentFiltering.State);
		}

		private NamedComponentProtectionStateViewModel CreateComponentState(string componentName, ProductComponentState componentState)
		{
			return new NamedComponentProtectionStateViewModel(_resourceProvider, componentName, componentState);
		}

		private void PropagateComponentErrors(ProductDeploymentDetails deploymentDetails)
		{
			// Cleared first so that errors from an earlier refresh do not remain.
			ComponentsErrors.Clear();

			AddComponentErrorIfDescriptionAvailable(deploymentDetails.Antispam, _resourceProvider.GetString_Antispam_Component());
			AddComponentErrorIfDescriptionAvailable(deploymentDetails.TransportAntivirus, _resourceProvider.GetString_Antivirus_TransportAgent());
			AddComponentErrorIfDescriptionAvailable(deploymentDetails.MailboxAntivirus, _resourceProvider.GetString_Antivirus_VsapiAgent());
			AddComponentErrorIfDescriptionAvailable(deploymentDetails.SqlServer, _resourceProvider.GetString_Dashboard_SqlServer());

			// Adds a separate error whenever the watchdog service account is not in its service
			// group, regardless of the component states.
			if (! deploymentDetails.IsWatchdogServiceAccountMemberOfRenviliaWatchdogServiceGroup)
			{
				ComponentsErrors.Add(new ComponentErrorViewModel(
					_resourceProvider.GetString_Dashbord_WatchdogServiceAccountTitle(),
					_resourceProvider.GetString_Dashbord_WatchdogServiceAccountNotMemberOfSecurityGroupError("Renvilia Watchdog Service")));
			}
		}

		private void AddComponentErrorIfDescriptionAvailable(ProductComponentStateWithDescription componentState, string componentName)
		{
			AddComponentErrorIfDescriptionAvailable(componentState.State, componentName, componentState.ErrorMessage);
		}

		/// <summary>
		/// Only a Degraded component with non-blank text yields an error. A Degraded component with
		/// an empty message adds nothing, and neither does an Enabled component with a message.
		/// </summary>
		private void AddComponentErrorIfDescriptionAvailable(ProductComponentState componentState, string componentName, string errorDescription)
		{
			if (componentState == ProductComponentState.Degraded && !errorDescription.IsNullOrWhiteSpace())
			{
				ComponentsErrors.Add(new ComponentErrorViewModel(componentName, errorDescription));
			}
		}

		private void PropagateDatabaseUpdateStatuses(DashboardData dashboardData)
		{
			List<DashboardDatabaseStatusViewModel> dashboardDatabaseStatusViewModels = (
				from databaseStatus in dashboardData.DatabaseUpdateStatuses
				select CreateDatabaseUpdateStatus(databaseStatus)).ToList();

			// Compares the lists element by element using the status view model's Equals. The
			// collection is replaced only when that comparison finds a difference, so unchanged
			// data leaves the bound items in place.
			if (!dashboardDatabaseStatusViewModels.SequenceEqual(DatabaseUpdateStatuses))
			{
				DatabaseUpdateStatuses.ReplaceContentWithRange(dashboardDatabaseStatusViewModels);
			}
		}

		private DashboardDatabaseStatusViewModel CreateDatabaseUpdateStatus(DatabaseUpdateStatus model)
		{
			DashboardDatabaseStatusViewModel viewModel;

			// Only antivirus and antispam databases are handled; any other type throws
			// NotSupportedException and aborts the refresh.
			switch (model.Type)
			{
				case DatabaseType.Antivirus:
					viewModel = new DashboardDatabaseStatusViewModel(_resourceProvider.GetString_Dashboard_AntivirusBasesHeader(),
					                                                 _resourceProvider.GetString_Dashboard_LinkToAntivirusUpdatePaneCaption(),
					                                                 _resultPaneNavigationManager.NavigateToAntivirusUpdatesPane,
					                                                 new AntivirusBasesIssueDateViewModel(_resourceProvider, _antivirusBasesAgeStatusCalculator),
					                                                 DashboardDatabaseType.Antivirus,
					                                                 AreNavigationCommandsAvailable);
					break;

				case DatabaseType.Antispam:
					viewModel = new DashboardDatabaseStatusViewModel(_resourceProvider.GetString_Dashboard_AntispamBasesHeader(),
					                                                 _resourceProvider.GetString_Dashboard_LinkToAntispamUpdatePaneCaption(),
					                                                 _resultPaneNavigationManager.NavigateToAntispamUpdatesPane,
					                                                 new AntispamBasesIssueDateViewModel(_resourceProvider, _antispamBasesAgeStatusCalculator),
					                                                 DashboardDatabaseType.Antispam,
					                                                 AreNavigationCommandsAvailable);
					break;

				default:
					throw new NotSupportedException("Don't know how to handle DatabaseType = " + model.Type);
			}

			// The database counts as good only if both conditions hold, so a successful last
			// update of an inconsistent database still counts as bad.
			viewModel.IsInGoodState = model.LastUpdateSucceeded && model.IsConsistent;
			viewModel.LastUpdateFailureDetails = DescribeLastUpdateDetails(model);
			viewModel.DateOfLastUpdate = model.DateOfLastUpdate;
			// The issue date goes to the per-type child view model, which judges the age of the
			// bases with the calculator passed in above.
			viewModel.BasesIssueDateViewModel.BaseIssueDateUtc = model.IssueDate;
			return viewModel;
		}

		private string DescribeLastUpdateDetails(DatabaseUpdateStatus model)
		{
			// A missing result code means no update has run yet; otherwise the code's value is
			// localized through its enum attributes.
			if (!model.LastUpdateResultCode.HasValue)
			{
				return _resourceProvider.GetString_Update_HasNotBeenRun();
			}

			return AttributeBasedEnumValueLocalizer<UpdateResultCode>.GetLocalizedValue(model.LastUpdateResultCode.Value, _resourceProvider);
		}

		/// <summary>
		/// Relies on AreNavigationCommandsAvailable already being set by the constructor.
		/// </summary>
		private DashboardLicenseViewModel CreateBaseLicenseViewModel()
		{
			return new DashboardLicenseViewModel(_resourceProvider,
			                                     _resultPaneNavigationManager,
			                                     _resourceProvider.GetString_Dashbord_Licence(),
			                                     _resourceProvider.GetString_Licensing_KeyDoesNotProvideSupport(),
			                                     AreNavigationCommandsAvailable);
		}

		/// <summary>
		/// Supplies AsyncDataLoaderBase with the dashboard's fetch-then-apply action. The
		/// scheduling itself lives in the base class, which receives the UI job executer.
		/// </summary>
		private sealed class DataLoader : AsyncDataLoaderBase
		{
			public DataLoader(DashboardViewModel dashboard, IUiJobExecuter uiJobExecuter)
				: base(uiJobExecuter)
			{
				_dashboard = dashboard;
			}

			protected override Action GetDataApplier()
			{
				return _dashboard.FetchDashboardDataFromServer();
			}

			private readonly DashboardViewModel _dashboard;
		}

		private readonly IDashboardDataProvider _dashboardDataProvider;
		private readonly IUiJobExecuter _uiJobExecuter;
		private readonly IResourceProvider _resourceProvider;
		private readonly IResultPaneNavigationManager _resultPaneNavigationManager;
		private readonly IBasesAgeStatusCalculator _antivirusBasesAgeStatusCalculator;
		private readonly IBasesAgeStatusCalculator _antispamBasesAgeStatusCalculator;
		private string _productVersion;
	}
}
