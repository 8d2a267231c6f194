/*
 * Exposes one attachment filtering rule for binding by reading and writing each property straight
 * through to the wrapped rule, so the rule object holds the state and edits land in it at once.
 * Most setters return early on an equal value and raise no event. IsRuleEnabled and RuleName
 * notify on every set, and RuleId never notifies. Derived properties are re-raised by hand: a name
 * change re-raises IsValidationSucceeded and an action change re-raises IsSubjectPrefixEnabled.
 */
using Configuration.SecurityForExchange.AttachmentFiltering;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using IAttachmentFilteringRule2 = Configuration.SecurityForExchange.AttachmentFiltering.IAttachmentFilteringRule2;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
	public sealed class AttachmentFilteringRuleViewModel : ViewModelBase
	{
		private readonly IAttachmentFilteringRule2 _rule;

		public AttachmentFilteringRuleViewModel(IAttachmentFilteringRule2 rule, ConditionViewModelFactory conditionViewModelFactory,
			AdObjectsEditableListViewModel senders, AdObjectsEditableListViewModel recipients, IResourceProvider resourceProvider)
		{
			_rule = rule;
			SendersAddresses = senders;
			RecipientsAddresses = recipients;
			// Each side gets fresh condition view models from the factory plus its own localized
			// description text, and both stay fixed for the life of this view model.
			InclusionConditionsViewModel = new AttachmentFilteringConditionsViewModel(conditionViewModelFactory.CreateInclusionConditionViewModels(),
				resourceProvider.GetString_AvTransport_AttachmentFiltering_InclutionConditions_Descriptions());
			ExclusionConditionsViewModel = new AttachmentFilteringConditionsViewModel(conditionViewModelFactory.CreateExclusionConditionViewModels(),
				resourceProvider.GetString_AvTransport_AttachmentFiltering_ExclutionConditions_Descriptions());
		}

		public bool IsRuleEnabled
		{
			get { return _rule.IsRuleEnabled; }
			set
			{
				_rule.IsRuleEnabled = value;
				OnThisPropertyChanged();
			}
		}

		public string RuleName
		{
			get { return _rule.RuleName; }
			set
			{
				_rule.RuleName = value;
				OnThisPropertyChanged();
				// Re-raised here so bindings re-read IsValidationSucceeded after every name edit.
				InvokePropertyChanged(() => IsValidationSucceeded);
			}
		}

		public Guid RuleId
		{
			get { return _rule.RuleId; }
			// Writes without raising a change event, so bindings that show the id do not refresh.
			set { _rule.RuleId = value; }
		}

		public AttachmentFilteringAction FilteringAction
		{
			get { return _rule.FilteringAction; }
			set
			{
				if (_rule.FilteringAction == value)
					return;

				_rule.FilteringAction = value;
				OnThisPropertyChanged();
				// IsSubjectPrefixEnabled is computed from the action and has no setter, so its
				// change must be announced here.
				InvokePropertyChanged(() => IsSubjectPrefixEnabled);
			}
		}

		public bool DoAddSubjectPrefix
		{
			get { return _rule.DoAddSubjectPrefix; }
			set
			{
				if (_rule.DoAddSubjectPrefix == value)
					return;

				_rule.DoAddSubjectPrefix = value;
				OnThisPropertyChanged();
			}
		}

		public string SubjectPrefix
		{
			get { return _rule.SubjectPrefix; }
			set
			{
				if (_rule.SubjectPrefix == value)
					return;

				_rule.SubjectPrefix = value;
				OnThisPropertyChanged();
			}
		}

		public bool DoSaveOriginalCopyToBackup
		{
			get { return _rule.DoSaveOriginalCopyToBackup; }
			set
			{
				if (_rule.DoSaveOriginalCopyToBackup == value)
					return;

				_rule.DoSaveOriginalCopyToBackup = value;
				OnThisPropertyChanged();
			}
		}

		public UserScope SendersScope
		{
			// The scopes live on the rule's nested Senders and Recipients objects, apart from the
			// address lists passed to the constructor.
			get { return _rule.Senders.Scope; }
			set
			{
				if (_rule.Senders.Scope == value)
					return;

				_rule.Senders.Scope = value;
				OnThisPropertyChanged();
			}
		}

		public UserScope RecipientsScope
		{
			get { return _rule.Recipients.Scope; }
			set
			{
				if (_rule.Recipients.Scope == value)
					return;

				_rule.Recipients.Scope = value;
				OnThisPropertyChanged();
			}
		}

		public AttachmentFilteringConditionsViewModel InclusionConditionsViewModel { get; }
		public AttachmentFilteringConditionsViewModel ExclusionConditionsViewModel { get; }
		public AdObjectsEditableListViewModel SendersAddresses { get; }
		public AdObjectsEditableListViewModel RecipientsAddresses { get; }

		/// <summary>
		/// False only for DiscardWholeMessage; every other action leaves the prefix controls
		/// enabled.
		/// </summary>
		public bool IsSubjectPrefixEnabled => FilteringAction != AttachmentFilteringAction.DiscardWholeMessage;
	}
}
