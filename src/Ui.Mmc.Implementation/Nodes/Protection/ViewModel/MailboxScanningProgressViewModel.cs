/*
 * Presents the progress of a mailbox scan. It shows one flag per task state, count texts and
 * messages, all computed from the current ScanningInformation. A refresh starts at construction
 * and again on every TaskStateUpdated event. Each refresh loads the subset of type
 * TInformationSubset from configuration on the job executer and then posts the assignment to the
 * UI executer. The setter raises a notification for all properties, so every derived text is
 * recomputed from the new snapshot.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using global::Configuration.SecurityForExchange.Antivirus;

	using Enterprise.Common.Localizing;
	using Enterprise.Common.Threading;
	using Enterprise.Configuration;
	using Enterprise.Ui.Mmc.Presentation.TaskManaging;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	public abstract class MailboxScanningProgressViewModel<TInformationSubset> : ViewModelBase
		where TInformationSubset : IMailboxScanningInformationBase
	{
		/// <summary>
		/// This field is not readonly because each refresh replaces the whole snapshot.
		/// </summary>
		private IMailboxScanningInformationBase _scanningInformation;

		private readonly IResourceProvider _resourceProvider;
		private readonly IJobExecuter _jobExecuter;
		private readonly IUiJobExecuter _uiJobExecuter;
		private readonly IConfigurationLoader _configurationLoader;

		protected MailboxScanningProgressViewModel(IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IAsyncRemoteTaskOperator scanningTask, IConfigurationLoader configurationLoader, IResourceProvider resourceProvider, IMailboxScanningInformationBase scanningInformation)
		{
			_resourceProvider = resourceProvider;
			_jobExecuter = jobExecuter;
			_uiJobExecuter = uiJobExecuter;
			_configurationLoader = configurationLoader;
			_scanningInformation = scanningInformation;

			// The initial refresh is only scheduled. Until it completes, bindings read the
			// constructor argument.
			UpdateScanTaskStatus();
			scanningTask.TaskStateUpdated += (sender, args) => UpdateScanTaskStatus();
		}

		#region Properties

		/// <summary>
		/// Each flag compares Status against a single state, so at most one flag is true at a time.
		/// </summary>
		public bool IsInNoScanPerformedState => ScanningInformation.Status == EwsBackgroundScanTaskState.WaitingForScanning;

		public bool IsInPreparingState => ScanningInformation.Status == EwsBackgroundScanTaskState.Preparing;

		public bool IsInMailboxesScanInProgressState => ScanningInformation.Status == EwsBackgroundScanTaskState.ScanningOfUserMailboxes;

		public bool IsInPublicFoldersScanInProgressState => ScanningInformation.Status == EwsBackgroundScanTaskState.ScanningOfPublicFolders;

		public bool IsInInterruptedState => ScanningInformation.Status == EwsBackgroundScanTaskState.Interrupted;

		public bool IsInCompletedState => ScanningInformation.Status == EwsBackgroundScanTaskState.Completed;

		public IMailboxScanningInformationBase ScanningInformation
		{
			get
			{
				return _scanningInformation;
			}

			private set
			{
				_scanningInformation = value;
				// OnPropertiesChanged rather than a single-property notification, because every
				// flag and message derives from this snapshot.
				OnPropertiesChanged();
			}
		}

		public string MailboxProgressTextStatus
		{
			get
			{
				return _resourceProvider.GetString_AvSettings_BgScanProgressCountMessage(ScanningInformation.ScannedMailboxesCount.ToString(), ScanningInformation.TotalMailboxesCount.ToString());
			}
		}

		public string PublicFolderProgressTextStatus
		{
			get
			{
				// With no public folders the text is empty rather than showing a zero-of-zero
				// count.
				if (ScanningInformation.TotalPublicFoldersCount == 0)
				{
					return string.Empty;
				}

				return _resourceProvider.GetString_AvSettings_BgScanProgressCountMessage(ScanningInformation.ScannedPublicFoldersCount.ToString(), ScanningInformation.TotalPublicFoldersCount.ToString());
			}
		}

		public string MailboxProgressMessage
		{
			get
			{
				return _resourceProvider.GetString_AvSettings_BgScanMailboxScannedProgress(ScanningInformation.ScannedMailboxesCount.ToString(), ScanningInformation.TotalMailboxesCount.ToString());
			}
		}

		public string MailboxThreatsMessage
		{
			get
			{
				return _resourceProvider.GetString_AvSettings_ScanThreatsInMailboxes(ScanningInformation.ThreatInMailboxesCount.ToString());
			}
		}

		public string PublicFolderProgressMessage
		{
			get
			{
				// For example, 0 scanned of 5 total gives the not-started text. With 0 of 0, the
				// check is false and the progress text is built with zeros.
				if (DoesPublicFoldersScanningNotStarted())
				{
					return _resourceProvider.GetString_AvSettings_BgScanPublicFolderScannedNotStarted();
				}

				return _resourceProvider.GetString_AvSettings_BgScanPublicFolderScannedProgress(ScanningInformation.ScannedPublicFoldersCount.ToString(), ScanningInformation.TotalPublicFoldersCount.ToString());
			}
		}

		public string PublicFolderThreatsMessage
		{
			get
			{
				// The threat count is hidden until public folder scanning has begun.
				if (DoesPublicFoldersScanningNotStarted())
				{
					return string.Empty;
				}

				return _resourceProvider.GetString_AvSettings_ScanThreatsInPublicFolders(ScanningInformation.ThreatInPublicFoldersCount.ToString());
			}
		}

		public string InterruptedMessage
		{
			get
			{
				return _resourceProvider.GetString_AvSettings_BgScanInterruptedMessage(GetLastScanDateMessage());
			}
		}

		public string CompleteMessage
		{
			get
			{
				return _resourceProvider.GetString_AvSettings_BgScanFinishedMessage(GetLastScanDateMessage());
			}
		}

		#endregion

		private bool DoesPublicFoldersScanningNotStarted()
		{
			// The check is true only when folders exist and none are scanned yet. A total of zero
			// never counts as not started.
			return ScanningInformation.ScannedPublicFoldersCount == 0 && ScanningInformation.TotalPublicFoldersCount > 0;
		}

		private string GetLastScanDateMessage()
		{
			// "g" is the current culture's short date plus short time pattern. A missing finish
			// date yields an empty string inside the message.
			return ScanningInformation.DateOfLastScanFinish?.ToString("g") ?? string.Empty;
		}

		private void UpdateScanTaskStatus()
		{
			_jobExecuter.Add(() =>
			{
				// The load runs on the job executer, keeping configuration access off the UI
				// thread.
				var scanTaskStatus = _configurationLoader.Load<TInformationSubset>();

				// The property is assigned on the UI executer so that change notifications reach
				// bindings on the UI thread.
				_uiJobExecuter.Add(() => { ScanningInformation = scanTaskStatus; });
			});
		}
	}
}
