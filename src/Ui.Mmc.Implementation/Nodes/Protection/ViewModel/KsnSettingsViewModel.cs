/*
 * Presents KSN cloud settings to the UI by reading and writing through two assignable subsets.
 * KsnSettings supplies the use-cloud flag and the cloud timeout, and KsnCloudSettingsSubset
 * supplies the cloud type. Assigning KsnSettings rebinds the CloudTimeout child view model to the
 * new subset and raises property change notifications so bound views refresh. The computed
 * properties read both subsets, so both must be assigned before those properties are read.
 */
using System.Windows.Input;
using Configuration.SecurityForExchange.Ksn;
using Enterprise.Common;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Ksn;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public class KsnSettingsViewModel<TKsnSettingsSubset> : ViewModelBase
		where TKsnSettingsSubset : class, IKsnSettings
	{
		private TKsnSettingsSubset _ksnSettings;
		private IKsnCloudSettingsSubset4 _ksnCloudSettingsSubset;

		public KsnSettingsViewModel(
			IResultPaneNavigationManager resultPaneNavigationManager)
		{
			CloudTimeout = new SubsetRangedIntValueViewModel<IKsnSettings>(settings => settings.CloudTimeout);

			GoToSettingsResultPane = new CommandSkeleton(resultPaneNavigationManager.NavigateToSettingsPane);
		}

		public SubsetRangedIntValueViewModel<IKsnSettings> CloudTimeout { get; private set; }

		public bool UseCloud
		{
			get
			{
				return KsnSettings.UseCloud;
			}
			set
			{
				KsnSettings.UseCloud = value;
				OnPropertiesChanged();
			}
		}

		public bool IsCloudEnabled
		{
			get
			{
				// Any cloud type other than Disabled counts as enabled.
				return KsnCloudSettingsSubset.KsnCloudType != KsnCloudType.Disabled;
			}
		}

		public bool IsCloudUsageApproved
		{
			get
			{
				// True only when the local flag is set and the cloud type is not Disabled. For
				// example, UseCloud true with cloud type Disabled gives false.
				return UseCloud && IsCloudEnabled;
			}
		}

		public ICommand GoToSettingsResultPane { get; private set; }

		public TKsnSettingsSubset KsnSettings
		{
			get
			{
				return _ksnSettings;
			}
			set
			{
				_ksnSettings = value;
				// Must come after the field assignment, because it passes the property value that
				// was just set.
				CloudTimeout.UpdatePropertySource(KsnSettings);
				
				OnPropertiesChanged();
			}
		}

		public IKsnCloudSettingsSubset4 KsnCloudSettingsSubset
		{
			get
			{
				return _ksnCloudSettingsSubset;
			}
			set
			{
				_ksnCloudSettingsSubset = value;
				OnPropertiesChanged();
			}
		}
	}
}
