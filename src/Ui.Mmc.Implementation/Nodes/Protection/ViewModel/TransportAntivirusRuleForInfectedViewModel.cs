/*
 * Adds a second, external subject prefix setting to the transport antivirus rule and rewrites both
 * prefixes whenever the action changes. The base AntivirusAction setter stores the action through
 * its delegate and then calls OnAntivirusActionChanged. There, Block and Replace each load a
 * localized prefix into both SubjectPrefix and ExternalSubjectPrefix. Quarantine and
 * BlockWithNotification keep the current prefixes, and any other value throws
 * InvalidEnumValueException.
 */
using System;
using Configuration.SecurityForExchange.Antivirus;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Antivirus;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using JetBrains.Annotations;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public sealed class TransportAntivirusRuleForInfectedViewModel : TransportAntivirusRuleViewModel<AntivirusAction>
	{
		private readonly IResourceProvider _resourceProvider;
		private readonly IAntivirusActionSubjectPrefixSettings _externalSubjectPrefixSettings;

		public TransportAntivirusRuleForInfectedViewModel(string ruleLocalizedName, Func<AntivirusAction> getAntivirusAction, Action<AntivirusAction> setAntivirusAction,
			IAntivirusActionSubjectPrefixSettings subjectPrefixSettings, Func<AntivirusAction, bool> getAddSubjectPrefixEnabled, IAntivirusActionSubjectPrefixSettings externalSubjectPrefixSettings,
			[NotNull] IEnumLocalizer<AntivirusAction> antivirusActionLocalizer, IResourceProvider resourceProvider)
			: base(ruleLocalizedName, getAntivirusAction, setAntivirusAction, subjectPrefixSettings, getAddSubjectPrefixEnabled, antivirusActionLocalizer)
		{
			_resourceProvider = resourceProvider;
			_externalSubjectPrefixSettings = externalSubjectPrefixSettings;
		}

		public bool DoAddExternalSubjectPrefix
		{
			get
			{
				return _externalSubjectPrefixSettings.AddSubjectPrefix;
			}
			set
			{
				// Unchanged values return early, so no notification is raised.
				if (_externalSubjectPrefixSettings.AddSubjectPrefix == value)
					return;

				_externalSubjectPrefixSettings.AddSubjectPrefix = value;
				OnThisPropertyChanged();
			}
		}

		public string ExternalSubjectPrefix
		{
			get
			{
				return _externalSubjectPrefixSettings.SubjectPrefix;
			}
			set
			{
				// Equals is called on the stored prefix, so this comparison needs a non-null
				// current value. Assigning the same text raises no notification.
				if (_externalSubjectPrefixSettings.SubjectPrefix.Equals(value))
					return;

				_externalSubjectPrefixSettings.SubjectPrefix = value;
				OnThisPropertyChanged();
			}
		}

		protected override void OnAntivirusActionChanged()
		{
			// Runs after the new action is already stored, so AntivirusAction here is the new
			// value. For example, switching to Replace sets both prefixes to the clean prefix
			// text.
			switch (AntivirusAction)
			{
				case AntivirusAction.Block:
					SubjectPrefix = _resourceProvider.GetString_Antivirus_Infected_SkipSubjectPrefix();
					ExternalSubjectPrefix = _resourceProvider.GetString_Antivirus_Infected_SkipSubjectPrefix();
					break;
				case AntivirusAction.Replace:
					SubjectPrefix = _resourceProvider.GetString_Antivirus_Infected_CleanSubjectPrefix();
					ExternalSubjectPrefix = _resourceProvider.GetString_Antivirus_Infected_CleanSubjectPrefix();
					break;
				case AntivirusAction.Quarantine:
				case AntivirusAction.BlockWithNotification:
					break;
				default:
					throw new InvalidEnumValueException(AntivirusAction);
			}
		}
	}
}
