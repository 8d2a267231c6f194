/*
 * Binds the mailbox antivirus action settings and the shared scanning on/off switch to the UI. The
 * on/off state lives in a VsapiScanningSettingsContainer, and its SettingsUpdated event re-raises
 * VirusProtectionTurnedOn. Two rule view models, one for infected objects and one for protected
 * objects, each edit one property of the action settings. Assigning MailboxActionSettings stores
 * the object in the base class and rebinds both rules to it.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;
	using System.Collections.Generic;

	using Common.Localizing;

	using global::Configuration.SecurityForExchange.Antivirus;

	using Enterprise.Common.Collections;
	using Enterprise.Common.Localizing;
	using Enterprise.Configuration.Subsets.Antivirus;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	public sealed class MailboxAntivirusProtectionCommonSettingsViewModel : CommonAntivirusProtectionViewModel<IMailboxAntivirusActionSettings>
	{
		private readonly VsapiScanningSettingsContainer _vsapiScanningSettingsContainer;

		public MailboxAntivirusProtectionCommonSettingsViewModel(IResourceProvider resourceProvider, VsapiScanningSettingsContainer vsapiScanningSettingsContainer) : base(resourceProvider)
		{
			_vsapiScanningSettingsContainer = vsapiScanningSettingsContainer;
			// When the container reports updated settings, bound controls are told to reread
			// VirusProtectionTurnedOn; the handler is wrapped through Weak.Action.
			_vsapiScanningSettingsContainer.SettingsUpdated += Enterprise.Common.Weak.Action(() => InvokePropertyChanged(() => VirusProtectionTurnedOn));

			var antivirusRestrictedActionValuesLocalizer = new AntivirusRestrictedActionLocalizer().GetLocalizedValuesDictionary(ResourceProvider);
			var antivirusRestrictedActionToStringConverter = new DictionaryBasedEnumValueLocalizer<AntivirusRestrictedAction>(antivirusRestrictedActionValuesLocalizer);

			var antivirusActionValuesLocalizer = new AntivirusActionLocalizer().GetLocalizedValuesDictionary(ResourceProvider);
			var antivirusActionToStringConverter = new DictionaryBasedEnumValueLocalizer<AntivirusAction>(antivirusActionValuesLocalizer);

			// The threat rule uses the full AntivirusAction set, while the protected-object rule
			// uses AntivirusRestrictedAction with its own captions. Each rule reads its action
			// from whatever subset is later passed to its UpdatePropertySource.
			Rules = new ISubsetPropertyBasedModel<IMailboxAntivirusActionSettings>[]
			{
				new MailboxObjectProcessingRuleViewModel<AntivirusAction>(
					ResourcesStringsResourceProviderHelper.GetString_AvSettings_Threat(ResourceProvider),
					subset => subset.Infected,
					antivirusActionToStringConverter),
				new MailboxObjectProcessingRuleViewModel<AntivirusRestrictedAction>(
					ResourcesStringsResourceProviderHelper.GetString_AvSettings_Protected(ResourceProvider),
					subset => subset.Protected,
					antivirusRestrictedActionToStringConverter)
			};
		}

		public bool VirusProtectionTurnedOn
		{
			get { return _vsapiScanningSettingsContainer.VsapiScanningSettings.Enabled; }

			// Writing the current value returns early with no notification, so only real changes
			// raise one.
			set
			{
				if (value == _vsapiScanningSettingsContainer.VsapiScanningSettings.Enabled)
				{
					return;
				}

				_vsapiScanningSettingsContainer.VsapiScanningSettings.Enabled = value;
				InvokePropertyChanged(() => VirusProtectionTurnedOn);
			}
		}

		public IEnumerable<ISubsetPropertyBasedModel<IMailboxAntivirusActionSettings>> Rules { get; private set; }

		public IVsapiScanningSettings2 StopScanningSettings {
			get
			{
				throw new NotSupportedException();
			}

			set
			{
				if (ReferenceEquals(value, _vsapiScanningSettings))
				{
					return;
				}

				_vsapiScanningSettings = value;
				InvokePropertyChanged(() => VirusProtectionTurnedOn);
			}
		}

		/// <summary>
		/// Write-only: reading throws NotSupportedException. ActionSettings is assigned before the
		/// rules are rebound, because the lambda passes ActionSettings to each rule.
		/// </summary>
		public IMailboxAntivirusActionSettings MailboxActionSettings
		{
			get
			{
				throw new NotSupportedException();
			}

			set
			{
				ActionSettings = value;
				Rules.ForEach(rule => rule.UpdatePropertySource(ActionSettings));
			}
		}

		private IVsapiScanningSettings2 _vsapiScanningSettings;
	}
}
