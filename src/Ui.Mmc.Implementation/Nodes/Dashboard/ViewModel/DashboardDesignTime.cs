/*
 * Supplies design-time view models for the dashboard, filled from fixed sample data rather than
 * from a server. The Dashboard property first builds a stub data provider, inline threading, no-op
 * navigation and a fixed set of user roles. It hands these to a new DashboardViewModel and then
 * starts that view model's data loader through a job executer that runs the job at once. License,
 * DatabaseUpdates and Statistics each read Dashboard, so every access builds and loads a separate
 * view model. The static culture, resource provider and time provider fields are shared by all of
 * these view models.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Common;
using Common.Dashboard;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.Updater;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Eka.Interfaces.Licensing;
using Resources.Strings;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
	internal static class DashboardDesignTime
	{
		public static DashboardViewModel Dashboard
		{
			get
			{
				// The context runs each sent or posted action inline on the calling thread. It
				// backs the UI job executer that is handed to the view model below.
				InplaceSynchronizationContext context = new InplaceSynchronizationContext();
				// Sample data: a standalone deployment whose component states are Enabled,
				// Unknown, Disabled twice and Degraded, all with empty descriptions. It also has
				// one antivirus database status and statistics made of seven default entries
				// followed by seven dated verdict and antispam entries. Because the configuration
				// is Standalone, the dashboard sets both ServerName and InstanceName to the host
				// name and labels the statistics with that host name.
				DashboardDummyDataProvider dataProvider = new DashboardDummyDataProvider
				                                          	{
				                                          		DeploymentDetails = new ProductDeploymentDetails(
				                                          			"main-exchange.domain-with-long-name.com",
				                                          			string.Empty,
				                                          			MailboxConfigurationType.Standalone,
				                                          			new ProductComponentStateWithDescription(ProductComponentState.Enabled, ""),
				                                          			new ProductComponentStateWithDescription(ProductComponentState.Unknown, ""),
				                                          			new ProductComponentStateWithDescription(ProductComponentState.Disabled, ""),
				                                          			new ProductComponentStateWithDescription(ProductComponentState.Disabled, ""),
				                                          			new ProductComponentStateWithDescription(ProductComponentState.Degraded, ""),
				                                          			"9.0.5999",
				                                          			true),
				                                          		BaseLicensingDetails = new LicensingDetails (
				                                          			true, 
				                                          			FunctionalityLevel.One, 
				                                          			InvalidityReason.FeatureIsNotAvailable, 
				                                          			new DateTime(2001, 9, 21),
				                                          			true,
				                                          			true,
				                                          			1200,
				                                          			AdditionalLicenseStatus.NotInstalled,
															      	LicenseOperationStatusCode.Success),
				                                          		DatabaseUpdateStatuses = new[]
				                                          		                         	{
				                                          		                         		new DatabaseUpdateStatus(DatabaseType.Antivirus,  true, true, null, new DateTime(2011, 9, 21, 23, 30, 0), new DateTime(2011, 9, 21, 23, 0, 0), TimeSpan.Zero, false)
				                                          		                         	},
				                                          		StatisticsDetails = new StatisticsDetails(
				                                          			Enumerable.Repeat(new DatedVerdictStatistics(), 7).ToArray(),
				                                          			new[]
				                                          				{
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 20), new VerdictStatistics(1450, 700, 100, 50, 200)),
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 21), new VerdictStatistics(2300, 40, 10, 150, 1200)),
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 22), new VerdictStatistics(3750, 234, 123, 690, 74)),
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 23), new VerdictStatistics(1134, 456, 11, 432, 234)),
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 24), new VerdictStatistics(950, 100, 100, 500, 14)),
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 25), new VerdictStatistics(350, 30, 60, 35, 140)),
				                                          					new DatedVerdictStatistics(new DateTime(2011, 3, 26), new VerdictStatistics(2944, 323, 100, 1342, 854))
				                                          				},
				                                          				new AntispamStatisticsDetails(
				                                          					new ContentReputationStatistics(),
				                                          					new[]
				                                          						{
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 20), new VerdictStatistics(1250, 700, 0, 200, 50)),
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 21), new VerdictStatistics()),
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 22), new VerdictStatistics(700, 500, 0, 100, 14)),
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 23), new VerdictStatistics(2500, 40, 0, 1200, 150)),
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 24), new VerdictStatistics(3450, 690, 0, 234, 74)),
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 25), new VerdictStatistics(1534, 456, 0, 234, 432)),
				                                          							new DatedVerdictStatistics(new DateTime(2011, 3, 26), new VerdictStatistics(4344, 323, 0, 854, 2342))
				                                          						})
				                                          				),
				                                          	};
				// The resource strings and the date format both come from the ru culture, and both
				// bases-age calculators read the same time provider. The object initializer sets
				// ServerInformationSubset, which only fills ProductVersion; here the result is
				// v.8.1.453.
				DashboardViewModel viewModel = new DashboardViewModel(
					ResourceProvider,
					UiCulture.DateTimeFormat,
					dataProvider,
					new JobExecuterWithSynchronizationContext(context),
					new ResultPaneNavigationManager(),
					new ProductUserRolesStub(),
					BasesAgeStatusCalculator.CreateAntivirusBasesAgeCalculator(CurrentTimeProvider),
					BasesAgeStatusCalculator.CreateAntispamBasesAgeCalculator(CurrentTimeProvider))
				              {
				              	ServerInformationSubset = new ServerInformationSubset { Version	= "8.1.453" }
				              };

				// Add runs the job immediately, so the data load has started before the property
				// returns. The executer is disposed from inside its own job, which its empty
				// Dispose permits.
				OnceDoingJobExecuter jobExecuter = new OnceDoingJobExecuter();
				jobExecuter.Add(() =>
				                	{
				                		viewModel.DashboardDataLoader.Load();
				                		jobExecuter.Dispose();
				                	});

				return viewModel;
			}
		}

		/// <summary>
		/// Each of these helper properties builds a whole new dashboard only to return one part of
		/// it.
		/// </summary>
		public static DashboardLicenseViewModel License
		{
			get
			{
				return Dashboard.BaseLicense;
			}
		}

		public static ObservableCollection<DashboardDatabaseStatusViewModel> DatabaseUpdates
		{
			get
			{
				return Dashboard.DatabaseUpdateStatuses;
			}
		}

		public static DashboardStatisticsViewModel Statistics
		{
			get
			{
				return Dashboard.ComponentStatistics;
			}
		}

		/// <summary>
		/// A specific culture used both for looking up localized strings and for the date format
		/// passed to the view model.
		/// </summary>
		private static readonly CultureInfo UiCulture = CultureInfo.CreateSpecificCulture("ru");
		/// <summary>
		/// The wrapper makes a failing resource lookup return the exception message as text instead
		/// of throwing into the designer.
		/// </summary>
		private static readonly IResourceProvider ResourceProvider =
			new ExceptionSuppressingResourceProvider(new StringResourcesProviderFactory().CreateResourceProvider(UiCulture));
		/// <summary>
		/// One shared clock serves both bases-age calculators.
		/// </summary>
		private static readonly ICurrentTimeProvider CurrentTimeProvider = new CurrentTimeProvider();

		/// <summary>
		/// Returns the same preset objects on every call. The getters are private, so the values
		/// can only be assigned, here through the object initializer in Dashboard.
		/// </summary>
		private sealed class DashboardDummyDataProvider : IDashboardDataProvider
		{
			public ProductDeploymentDetails DeploymentDetails
			{
				private get; set;
			}
			
			public LicensingDetails BaseLicensingDetails{ private get; set; }
			
			public DatabaseUpdateStatus[] DatabaseUpdateStatuses{ private get; set; }

			public StatisticsDetails StatisticsDetails { private get; set; }

			#region IDashboardDataProvider Members

			public DashboardData ProvideData()
			{
				// Passes an empty profile name, so the dashboard header falls back to the
				// no-profile string.
				return new DashboardData(DeploymentDetails, BaseLicensingDetails, DatabaseUpdateStatuses, StatisticsDetails, String.Empty);
			}

			public DashboardBriefData ProvideBriefData(bool requestedByScom)
			{
				// The requestedByScom flag is ignored. Brief data reuses the deployment, licensing
				// and database parts and leaves out the statistics.
				return new DashboardBriefData(DeploymentDetails, BaseLicensingDetails, DatabaseUpdateStatuses);
			}

			#endregion
		}

		private sealed class ExceptionSuppressingResourceProvider : IResourceProvider
		{
			public ExceptionSuppressingResourceProvider(IResourceProvider resourceProvider)
			{
				_resourceProvider = resourceProvider;
			}

			#region IResourceProvider Members

			/// <summary>
			/// Any exception from the wrapped provider becomes the returned resource value, so the
			/// caller sees the message text where the string would have been.
			/// </summary>
			public object GetResource(string resourceName)
			{
				try
				{
					return _resourceProvider.GetResource(resourceName);
				}
				catch(Exception e)
				{
					return e.Message;
				}
			}

			/// <summary>
			/// Only GetResource is wrapped; HasResource forwards directly, so its exceptions still
			/// reach the caller.
			/// </summary>
			public bool HasResource(string resourceName)
			{
				return _resourceProvider.HasResource(resourceName);
			}

			#endregion

			private readonly IResourceProvider _resourceProvider;
		}

		/// <summary>
		/// Executes every action synchronously on the caller's thread for both Send and Post.
		/// Dispose has nothing to release.
		/// </summary>
		private sealed class InplaceSynchronizationContext : ISynchronizationContext
		{
			#region ISynchronizationContext Members

			public void Dispose()
			{}

			public void Send(Action action)
			{
				action();
			}

			public void Post(Action action)
			{
				action();
			}

			#endregion
		}

		/// <summary>
		/// Add runs a job at once. AddDelayedJob ignores the delay, runs only the first action it
		/// is ever given and returns this object as the cancel handle.
		/// </summary>
		private sealed class OnceDoingJobExecuter : IJobExecuter, IDelayedJobExecuter, ICancelableDelayedJob
		{
			#region IDelayedJobExecuter Members

			public ICancelableDelayedJob AddDelayedJob(TimeSpan delay, Action action)
			{
				// After the first delayed job, later ones are dropped without notice and still
				// receive this object.
				if(_done)
				{
					return this;
				}
				// The flag is set before the action runs, so a delayed job that schedules another
				// one from inside itself does not run twice.
				_done = true;
				action();
				return this;
			}

			#endregion

			#region ICancelableDelayedJob Members

			/// <summary>
			/// A caller that tries to cancel the returned handle, by either method, gets
			/// NotSupportedException.
			/// </summary>
			public void Cancel()
			{
				throw new NotSupportedException();
			}

			public void BlockingCancel()
			{
				throw new NotSupportedException();
			}

			#endregion

			#region IJobExecuter Members

			public void Add(Job job)
			{
				job.Action();
			}

			public void Dispose()
			{}

			#endregion

			private bool _done;
		}

		/// <summary>
		/// Every navigation is a no-op, so dashboard commands and links do nothing in the designer.
		/// </summary>
		private sealed class ResultPaneNavigationManager : IResultPaneNavigationManager
		{
			#region IResultPaneNavigationManager Members

			public void NavigateToLicensePane()
			{}

			public void NavigateToAntivirusUpdatesPane()
			{}

			public void NavigateToAntispamUpdatesPane()
			{}

			public void NavigateToProtectionPane()
			{}

			public void NavigateToProfilesPane()
			{}

			public void NavigateToSettingsPane()
			{}

			#endregion
		}

		/// <summary>
		/// The dashboard reads only Version, through its ServerInformationSubset setter.
		/// </summary>
		private sealed class ServerInformationSubset : IServerInformationSubset
		{
			public string Version
			{
				get; set;
			}

			public string InstallationPath
			{
				get; set;
			}
		}

		/// <summary>
		/// Fixed roles: only product administrator is set. The dashboard derives whether its
		/// navigation commands are available from these values.
		/// </summary>
		private sealed class ProductUserRolesStub : IProductUserRoles
		{
			public ProductUserRolesStub()
			{
				IsProductAdministrator = true;
				IsAvOperator = false;
				IsAvSecurityOfficer = false;
				IsProfileAdministrator = false;
			}

			#region IProductUserRoles Members

			public bool IsProductAdministrator
			{
				get;
			}

			public bool IsProfileAdministrator
			{
				get; 
			}

			public bool IsAvOperator
			{ get;
			}
			
			public bool IsAvSecurityOfficer
			{ get;
			}

			#endregion

			#region IDisposable Members

			public void Dispose()
			{}

			#endregion
		}
	}
}
