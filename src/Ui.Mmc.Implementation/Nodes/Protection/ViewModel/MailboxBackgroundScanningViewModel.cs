/*
 * Binds the background mailbox scanning options to the UI: a schedule, an optional age limit on
 * scanned messages, stopping in a timely fashion with its interval, an attachments-only switch, a
 * toggler and a progress view model. Most switches read and write the VsapiScanningSettings held
 * by a shared container. When the container raises SettingsUpdated, the handler re-raises those
 * properties, rebinds the stopping interval and enables the toggler only while scanning is
 * enabled. The age-limit settings arrive separately through ScanningAgeLimitSettings, which must
 * be assigned before LimitScannedMessagesAge is read.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;
	using System.Linq.Expressions;

	using Enterprise.Common.Localizing;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;
	using Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model;

	using global::Configuration.SecurityForExchange.Antivirus;
	using Enterprise.Common;

	public sealed class MailboxBackgroundScanningViewModel : ViewModelBase
	{
		private readonly VsapiScanningSettingsContainer _vsapiScanningSettingsContainer;

		public MailboxBackgroundScanningViewModel(
			MailboxScanningTogglerViewModelBase scanningTogglerViewModel,
			MailboxBackgroundScanningProgressViewModel mailboxScanningProgressViewModel,
			IResourceProvider resourceProvider,
			VsapiScanningSettingsContainer vsapiScanningSettingsContainer)
		{
			MailboxScanningProgressViewModel = mailboxScanningProgressViewModel;
			Schedule = new ScheduleViewModel(resourceProvider);
			_vsapiScanningSettingsContainer = vsapiScanningSettingsContainer;

			_vsapiScanningSettingsContainer.SettingsUpdated += Enterprise.Common.Weak.Action(
				() =>
					{
						InvokePropertyChanged(() => StopScanningInTimelyFashion);
						InvokePropertyChanged(() => ScanAttachmentMessagesOnly);
						// The interval editor is rebound on every update, so it edits the settings
						// object the container holds at that moment.
						ScanningStoppingInterval.UpdatePropertySource(_vsapiScanningSettingsContainer.VsapiScanningSettings);
						// The start/stop control can be used only while the scanning settings are
						// enabled.
						ScanningToggler.IsEnabled = _vsapiScanningSettingsContainer.VsapiScanningSettings.Enabled;
					});

			// Both ranged editors start unbound. The age editor is bound in
			// ScanningAgeLimitSettings, and the interval editor only in the SettingsUpdated
			// handler above.
			MaximumScannedMessagesAge = new SubsetRangedIntValueViewModel<IVsapiBackgroundScanningLowerAgeLimitSettings>(
				settings => settings.DayCount);

			ScanningStoppingInterval = new SubsetRangedIntValueViewModel<IVsapiScanningSettings2>(
				settings => settings.StoppingInterval);

			ScanningToggler = scanningTogglerViewModel;
		}

		public MailboxBackgroundScanningProgressViewModel MailboxScanningProgressViewModel { get; private set; }

		public IVsapiBackgroundScanningScheduleSettings ScanningSchedule
		{
			get
			{
				throw new NotSupportedException();
			}
			// Write-only: reading throws NotSupportedException. Each assignment wraps the settings
			// in a new AntivirusBackgroundScanScheduleModel for the schedule editor.
			set
			{
				Schedule.Model = new AntivirusBackgroundScanScheduleModel(value);
			}
		}

		public IVsapiBackgroundScanningLowerAgeLimitSettings ScanningAgeLimitSettings
		{
			get
			{
				throw new NotSupportedException();
			}
			// Null is rejected by Guard.CheckNotNull, and assigning the same instance again does
			// nothing. Otherwise the checkbox is re-raised and the DayCount editor moves to the
			// new object.
			set
			{
				Guard.CheckNotNull(value, "new ScanningAgeLimitSettings value");
				if (ReferenceEquals(value, _scanningAgeLimitSettings))
				{
					return;
				}

				_scanningAgeLimitSettings = value;
				InvokePropertyChanged(() => LimitScannedMessagesAge);
				MaximumScannedMessagesAge.UpdatePropertySource(value);
			}
		}

		public ScheduleViewModel Schedule { get; private set; }

		public bool LimitScannedMessagesAge
		{
			// Reading this before ScanningAgeLimitSettings has been assigned dereferences a null
			// field.
			get { return _scanningAgeLimitSettings.Enabled; }
			set
			{
				// This early return on an unchanged value also appears in the two container-backed
				// switches below, so notifications fire only on a real change.
				if (value == _scanningAgeLimitSettings.Enabled)
				{
					return;
				}

				_scanningAgeLimitSettings.Enabled = value;
				InvokePropertyChanged(() => LimitScannedMessagesAge);
			}
		}

		public SubsetRangedIntValueViewModel<IVsapiBackgroundScanningLowerAgeLimitSettings> MaximumScannedMessagesAge { get; private set; }

		public bool StopScanningInTimelyFashion
		{
			get { return _vsapiScanningSettingsContainer.VsapiScanningSettings.EnableStopping; }

			set
			{
				if (value == _vsapiScanningSettingsContainer.VsapiScanningSettings.EnableStopping)
				{
					return;
				}

				_vsapiScanningSettingsContainer.VsapiScanningSettings.EnableStopping = value;
				InvokePropertyChanged(() => StopScanningInTimelyFashion);
			}
		}

		public SubsetRangedIntValueViewModel<IVsapiScanningSettings2> ScanningStoppingInterval { get; private set; }

		public MailboxScanningTogglerViewModelBase ScanningToggler { get; private set; }

		public bool ScanAttachmentMessagesOnly
		{
			get { return _vsapiScanningSettingsContainer.VsapiScanningSettings.BackgroundScanningAttachmentMessagesOnly; }

			set
			{
				if (value == _vsapiScanningSettingsContainer.VsapiScanningSettings.BackgroundScanningAttachmentMessagesOnly)
				{
					return;
				}

				_vsapiScanningSettingsContainer.VsapiScanningSettings.BackgroundScanningAttachmentMessagesOnly = value;
				InvokePropertyChanged(() => ScanAttachmentMessagesOnly);
			}
		}

		private IVsapiBackgroundScanningLowerAgeLimitSettings _scanningAgeLimitSettings;
	}
}
