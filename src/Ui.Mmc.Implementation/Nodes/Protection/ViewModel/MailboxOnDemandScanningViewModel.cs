/*
 * Binds the on-demand mailbox scanning subset to the UI. The subset is fetched from the
 * OnDemandScanningSettingsContainer on every access, so after the container replaces it, every
 * property follows the new one. RefreshSettings re-raises the simple properties, rebinds both
 * ranged editors and enables the toggler only when objects to scan exist. It runs at construction,
 * on each SettingsUpdated, and after the choose-objects dialog's ChooseItems returns.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System.Linq;
	using System.Windows.Input;

	using Dialogs.OnDemandMailboxScanning;

	using global::Configuration.SecurityForExchange.Antivirus;

	using Enterprise.Common.Collections;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;
	using Enterprise.Ui.Mmc.Presentation.Commands;

	public sealed class MailboxOnDemandScanningViewModel : ViewModelBase
	{
		private readonly OnDemandScanningItemsChoosingDialog _onDemandScanningItemsChoosingDialog;
		private readonly OnDemandScanningSettingsContainer _onDemandScanSettingsContainer;

		public MailboxOnDemandScanningViewModel(
			MailboxOnDemandScanningTogglerViewModel scanningTogglerViewModel,
			MailboxOnDemandScanningProgressViewModel mailboxScanningProgressViewModel,
			OnDemandScanningItemsChoosingDialog onDemandScanningItemsChoosingDialog,
			OnDemandScanningSettingsContainer onDemandScanSettingsContainer)
		{
			ScanningToggler = scanningTogglerViewModel;
			MailboxScanningProgressViewModel = mailboxScanningProgressViewModel;

			MessageAgeLimitInDays = new SubsetRangedIntValueViewModel<IOnDemandMailboxScanningSubset>(
				settings => settings.MessageAgeLimitInDays);

			ScanningTimeLimitInHours = new SubsetRangedIntValueViewModel<IOnDemandMailboxScanningSubset>(
				settings => settings.ScanningTimeLimitInHours);

			_onDemandScanningItemsChoosingDialog = onDemandScanningItemsChoosingDialog;

			_onDemandScanSettingsContainer = onDemandScanSettingsContainer;
			// Keeps the view in step whenever the container reports updated settings.
			_onDemandScanSettingsContainer.SettingsUpdated += Enterprise.Common.Weak.Action(RefreshSettings);

			// RefreshSettings runs after ChooseItems returns, so the summary text and the
			// toggler's enabled state reflect whatever selection is now stored.
			ChooseObjectsToScan = new CommandSkeleton(
				() =>
					{
						_onDemandScanningItemsChoosingDialog.ChooseItems();
						RefreshSettings();
					});

			// This first call binds the two ranged editors, which otherwise have no source until
			// the first update.
			RefreshSettings();
		}

		public MailboxOnDemandScanningProgressViewModel MailboxScanningProgressViewModel { get; private set; }

		/// <summary>
		/// Builds a comma-separated summary with mailbox user names first, then public folder paths
		/// passed through GetRootItems. IsMailbox places each object in exactly one of the two
		/// queries. For example, two mailboxes with user names a and b and no folders give "a, b".
		/// </summary>
		public string ObjectsToScan
		{
			get
			{
				var mailboxes = OnDemandMailboxScanningSubset
					.ObjectsToScan
					.Where(objectToScan => objectToScan.IsMailbox)
					.Select(mailbox => mailbox.UserName);

				var publicFolders = OnDemandMailboxScanningSubset
					.ObjectsToScan
					.Where(objectToScan => !objectToScan.IsMailbox)
					.Select(publicFolder => publicFolder.PublicFolderPath);

				return mailboxes
					.Concat(publicFolders.GetRootItems())
					.JoinToString(", ");
			}
		}

		/// <summary>
		/// Like the two switches after it, a write goes straight into the current subset and raises
		/// notification only when the value actually changes.
		/// </summary>
		public bool DoScanOnlyRecentMessages
		{
			get { return OnDemandMailboxScanningSubset.DoScanOnlyRecentMessages; }

			set
			{
				if (value == OnDemandMailboxScanningSubset.DoScanOnlyRecentMessages)
				{
					return;
				}

				OnDemandMailboxScanningSubset.DoScanOnlyRecentMessages = value;
				InvokePropertyChanged(() => DoScanOnlyRecentMessages);
			}
		}

		public bool DoLimitScanningByTime
		{
			get { return OnDemandMailboxScanningSubset.DoLimitScanningByTime; }

			set
			{
				if (value == OnDemandMailboxScanningSubset.DoLimitScanningByTime)
				{
					return;
				}

				OnDemandMailboxScanningSubset.DoLimitScanningByTime = value;
				InvokePropertyChanged(() => DoLimitScanningByTime);
			}
		}

		public bool DoScanMessageBody
		{
			get { return OnDemandMailboxScanningSubset.DoScanMessageBody; }

			set
			{
				if (value == OnDemandMailboxScanningSubset.DoScanMessageBody)
				{
					return;
				}

				OnDemandMailboxScanningSubset.DoScanMessageBody = value;
				InvokePropertyChanged(() => DoScanMessageBody);
			}
		}

		public SubsetRangedIntValueViewModel<IOnDemandMailboxScanningSubset> MessageAgeLimitInDays { get; private set; }

		public SubsetRangedIntValueViewModel<IOnDemandMailboxScanningSubset> ScanningTimeLimitInHours { get; private set; }

		public MailboxScanningTogglerViewModelBase ScanningToggler { get; private set; }

		public ICommand ChooseObjectsToScan { get; private set; }

		/// <summary>
		/// Not cached, so each access returns the subset the container holds at that moment.
		/// </summary>
		private IOnDemandMailboxScanningSubset OnDemandMailboxScanningSubset
		{
			get { return _onDemandScanSettingsContainer.OnDemandMailboxScanningSubset; }
		}

		private void RefreshSettings()
		{
			// The toggler is enabled only when at least one object to scan has been chosen;
			// MailboxOnDemandScanningTogglerViewModel uses this state for its stopped-state
			// prompt.
			ScanningToggler.IsEnabled = OnDemandMailboxScanningSubset.ObjectsToScan.Any();

			InvokePropertyChanged(() => ObjectsToScan);
			InvokePropertyChanged(() => DoLimitScanningByTime);
			InvokePropertyChanged(() => DoScanMessageBody);
			InvokePropertyChanged(() => DoScanOnlyRecentMessages);
			ScanningTimeLimitInHours.UpdatePropertySource(OnDemandMailboxScanningSubset);
			MessageAgeLimitInDays.UpdatePropertySource(OnDemandMailboxScanningSubset);
		}
	}
}
