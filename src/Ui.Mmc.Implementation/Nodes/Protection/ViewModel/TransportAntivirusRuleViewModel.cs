/*
 * Base view model for one transport antivirus rule. It holds no action value of its own, but reads
 * and writes the action through the getter and setter delegates passed in. It edits the subject
 * prefix flag and text directly on the supplied prefix settings object. Setting AntivirusAction
 * writes through the delegate, raises change notifications for the action and for
 * IsAddSubjectPrefixEnabled, and then calls the virtual OnAntivirusActionChanged so derived rules
 * can adjust prefixes.
 */
using System;
using Configuration.SecurityForExchange.Antivirus;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using JetBrains.Annotations;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public class TransportAntivirusRuleViewModel<TAntivirusAction> : ViewModelBase where TAntivirusAction : struct
	{		
		private readonly Func<TAntivirusAction, bool> _getAddSubjectPrefixEnabled;
		private readonly Func<TAntivirusAction> _getAntivirusAction;
		private readonly Action<TAntivirusAction> _setAntivirusAction;
		private readonly IAntivirusActionSubjectPrefixSettings _subjectPrefixSettings;

		protected TransportAntivirusRuleViewModel(string ruleLocalizedName, Func<TAntivirusAction> getAntivirusAction, Action<TAntivirusAction> setAntivirusAction,
			IAntivirusActionSubjectPrefixSettings subjectPrefixSettings, Func<TAntivirusAction, bool> getAddSubjectPrefixEnabled, [NotNull] IEnumLocalizer<TAntivirusAction> antivirusActionLocalizer)
		{
			RuleLocalizedName = ruleLocalizedName;
			_getAntivirusAction = getAntivirusAction;							
			_setAntivirusAction = setAntivirusAction;

			_subjectPrefixSettings = subjectPrefixSettings;
			_getAddSubjectPrefixEnabled = getAddSubjectPrefixEnabled;

			AntivirusActionLocalizer = antivirusActionLocalizer;
		}

		public TAntivirusAction AntivirusAction
		{
			get
			{
				return _getAntivirusAction();
			}
			set
			{
				_setAntivirusAction(value);
				
				InvokePropertyChanged(() => AntivirusAction);
				// IsAddSubjectPrefixEnabled is computed from the action, so it is notified
				// together with it.
				InvokePropertyChanged(() => IsAddSubjectPrefixEnabled);

				// Called last, so an override sees the new action, and its own prefix changes
				// raise their notifications after these.
				OnAntivirusActionChanged();
			}
		}

		public string RuleLocalizedName { get; private set; }
		


		public bool DoAddSubjectPrefix
		{
			get
			{
				return _subjectPrefixSettings.AddSubjectPrefix;
			}
			set
			{
				// Writes only on a real change, so repeated sets raise no notification.
				if (_subjectPrefixSettings.AddSubjectPrefix == value)
					return;

				_subjectPrefixSettings.AddSubjectPrefix = value;
				OnThisPropertyChanged();
			}
		}
		
		public bool IsAddSubjectPrefixEnabled
		{
			get
			{
				// Evaluated on each read by passing the current action to the supplied predicate.
				return _getAddSubjectPrefixEnabled(AntivirusAction);
			}
		}

		public string SubjectPrefix
		{
			get
			{
				return _subjectPrefixSettings.SubjectPrefix;
			}
			set
			{
				// Uses string operator ==, so a null current value compares without throwing.
				if (_subjectPrefixSettings.SubjectPrefix == value)
					return;

				_subjectPrefixSettings.SubjectPrefix = value;
				OnThisPropertyChanged();
			}
		}

		public IEnumLocalizer<TAntivirusAction> AntivirusActionLocalizer { get; private set; }

		/// <summary>
		/// Does nothing by default; derived rules override it to react to a new action.
		/// </summary>
		protected virtual void OnAntivirusActionChanged()
		{			
		}
	}
}
