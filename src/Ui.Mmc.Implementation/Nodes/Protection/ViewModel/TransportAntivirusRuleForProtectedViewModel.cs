/*
 * Specializes the transport antivirus rule for protected messages. After each action change, Block
 * and Replace each load their own localized subject prefix into SubjectPrefix, and
 * BlockWithNotification leaves the prefix as it is.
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
	public sealed class TransportAntivirusRuleForProtectedViewModel : TransportAntivirusRuleViewModel<AntivirusAction>
	{
		private readonly IResourceProvider _resourceProvider;
		
		public TransportAntivirusRuleForProtectedViewModel(string ruleLocalizedName, Func<AntivirusAction> getAntivirusAction, Action<AntivirusAction> setAntivirusAction,
			IAntivirusActionSubjectPrefixSettings subjectPrefixSettings, Func<AntivirusAction, bool> getAddSubjectPrefixEnabled,
			[NotNull] IEnumLocalizer<AntivirusAction> antivirusActionLocalizer, IResourceProvider resourceProvider) :
				base(ruleLocalizedName, getAntivirusAction, setAntivirusAction, subjectPrefixSettings, getAddSubjectPrefixEnabled, antivirusActionLocalizer)
		{
			_resourceProvider = resourceProvider;
		}

		protected override void OnAntivirusActionChanged()
		{
			// There is no external prefix and no Quarantine case here, so Quarantine falls to the
			// default branch and throws. The action has already been stored through the setter
			// delegate by the time this runs.
			switch (AntivirusAction)
			{
				case AntivirusAction.Block:
					SubjectPrefix = _resourceProvider.GetString_Antivirus_Protected_SkipSubjectPrefix();
					break;
				case AntivirusAction.Replace:
					SubjectPrefix = _resourceProvider.GetString_Antivirus_Protected_CleanSubjectPrefix();
					break;
				case AntivirusAction.BlockWithNotification:
					break;
				default:
					throw new InvalidEnumValueException(AntivirusAction);
			}
		}
	}
}
