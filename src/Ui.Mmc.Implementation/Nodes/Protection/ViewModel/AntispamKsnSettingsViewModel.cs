/*
 * Extends the generic KSN settings view model with the antispam advanced settings subset and keeps
 * KsnSettings in step with the subsets container. Each time the container raises
 * AntispamAdvancedSettingsChanged, its current AntispamAdvancedSettings is assigned to
 * KsnSettings. The class also exposes a content reputation settings object and surfaces its enable
 * flag as a bool.
 */
using System;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Enterprise.Common;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public class AntispamKsnSettingsViewModel : KsnSettingsViewModel<IAntispamAdvancedSettings2>
	{
		private IContentReputationSettings _contentReputationSettings;
		private readonly AntispamSubsetsContainer _antispamSubsetsContainer;

		public AntispamKsnSettingsViewModel(AntispamSubsetsContainer antispamSubsetsContainer, IResultPaneNavigationManager resultPaneNavigationManager)
			: base(resultPaneNavigationManager)
		{
			AdvancedGuard.CheckValuesNotNull(new { antispamSubsetsContainer });

			_antispamSubsetsContainer = antispamSubsetsContainer;
			// Subscribed through Weak.Action. Until this event first fires, KsnSettings holds only
			// what a caller assigns directly.
			_antispamSubsetsContainer.AntispamAdvancedSettingsChanged += Weak.Action(AntispamAdvancedSettingsChanged);
		}

		public IContentReputationSettings ContentReputationSettings
		{
			get
			{
				return _contentReputationSettings;
			}
			set
			{
				_contentReputationSettings = value;
				OnPropertiesChanged();
			}
		}

		public bool UseContentReputation
		{
			get
			{
				// Reads through ContentReputationSettings, so that object must be assigned before
				// a binding reads this property.
				return ContentReputationSettings.IsContentReputationEnabled;
			}

			set
			{
				ContentReputationSettings.IsContentReputationEnabled = value;
			}
		}

		private void AntispamAdvancedSettingsChanged()
		{
			KsnSettings = _antispamSubsetsContainer.AntispamAdvancedSettings;
		}
	}
}
