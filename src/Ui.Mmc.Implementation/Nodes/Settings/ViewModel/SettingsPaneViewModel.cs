/*
 * Backs the settings pane: one class groups the pane's section view models, and the other edits
 * KSN cloud settings, including loading three KPSN configuration files from a folder the user
 * picks. KsnSettingsViewModel works on a settings subset that must be assigned through
 * KsnCloudSettingsSubset before any of its properties or its validation are read, because the
 * getters dereference that subset directly. Changing the cloud type or loading files raises a
 * change notification for KpsnStatus, so its status text and validation are refreshed.
 * SettingsPaneViewModel only stores the section view models it is given.
 */
using System.Windows.Input;
using Configuration.SecurityForExchange.Ksn;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs.KsnAgreement;
using Enterprise.Ui.Mmc.Presentation.Controls.Logging.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Controls.Proxy;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;
using Ui.Mmc.Implementation.Controls.Configuration.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Settings.ViewModel
{
	public sealed class KsnSettingsViewModel : ViewModelBase
	{
		private readonly IUserNotifier _userNotifier;
		private readonly IResourceProvider _resourceProvider;

		/// <summary>
		/// Not readonly: the whole subset is swapped through the KsnCloudSettingsSubset setter and
		/// stays null until then.
		/// </summary>
		private IKsnCloudSettingsSubset4 _ksnCloudSettingsSubset;

		public KsnSettingsViewModel(
			IKsnAgreementDialog ksnAgreementDialog,
			IUserFolderRequester folderRequester,
			IUserNotifier userNotifier,
			IHelpPresenter helpPresenter,
			IResourceProvider resourceProvider)
		{
			_userNotifier = userNotifier;
			_resourceProvider = resourceProvider;

			ShowKsnAgreementCommand = new CommandSkeleton(ksnAgreementDialog.ShowKsnAgreement);
			ShowKpsnInfoCommand = new CommandSkeleton(()=>helpPresenter.ShowHelpTopic("KsnSettings_KpsnInfo"));
			// The folder dialog hands the chosen path to LoadKpsnConfiguration.
			LoadKpsnConfigurationCommand = new CommandSkeleton(()=>folderRequester.RequestFolder(LoadKpsnConfiguration, false));

			// KpsnStatus counts as valid when the cloud type is not PrivateKpsn, or when all three
			// KPSN collections are non-empty, so missing files are flagged only while the private
			// cloud is selected.
			AddValidatedProperty(()=>KpsnStatus, ()=>KsnCloudType!=KsnCloudType.PrivateKpsn || AreKpsnSettingsCorrect(), _resourceProvider.GetString_KsnSettings_KpsnConfigurationIsIncorrect());
		}

		public KsnCloudType KsnCloudType
		{
			get
			{
				return _ksnCloudSettingsSubset.KsnCloudType;
			}
			set
			{
				// Setting an equal value returns early, so no notifications fire.
				if(_ksnCloudSettingsSubset.KsnCloudType == value)
					return;
				
				_ksnCloudSettingsSubset.KsnCloudType = value;
				InvokePropertyChanged(()=>KsnCloudType);
				// KpsnStatus is notified too, because its validation rule depends on the cloud
				// type.
				InvokePropertyChanged(()=>KpsnStatus);
			}
		}

		public string KpsnStatus
		{
			get
			{
				// The status text reflects only whether the files are present, whatever cloud type
				// is selected.
				if(!AreKpsnSettingsCorrect())
					return _resourceProvider.GetString_KsnSettings_StatusNotConfigured();

				return _resourceProvider.GetString_KsnSettings_StatusConfigured();
			}
		}

		public ICommand ShowKsnAgreementCommand { get; private set; }
		public ICommand ShowKpsnInfoCommand { get; private set; }
		public ICommand LoadKpsnConfigurationCommand { get; private set; }
		public IKsnCloudSettingsSubset4 KsnCloudSettingsSubset
		{
			get { return _ksnCloudSettingsSubset; }
			set
			{
				_ksnCloudSettingsSubset = value;
				// A single call refreshes everything, since every KSN property reads through the
				// subset that was just replaced.
				OnPropertiesChanged();
			}
		}

		private bool AreKpsnSettingsCorrect()
		{
			// Each collection needs at least one element; their contents are not inspected.
			return KsnCloudSettingsSubset.KcPrivateXms.Count > 0 && KsnCloudSettingsSubset.KhPrivateXms.Count > 0 && KsnCloudSettingsSubset.KsncliPrivateDat.Count > 0;
		}

		private void LoadKpsnConfiguration(string folderPath)
		{
			// Each file is loaded on its own; a missing file shows an error and yields an empty
			// array, so that collection ends up empty and the settings fail AreKpsnSettingsCorrect
			// instead of keeping the old content.
			KsnCloudSettingsSubset.KcPrivateXms.ReplaceContentWithRange(CheckExistanceAndLoadConfigurationFile(folderPath, "kc_private.xms"));

			KsnCloudSettingsSubset.KhPrivateXms.ReplaceContentWithRange(CheckExistanceAndLoadConfigurationFile(folderPath, "kh_private.xms"));

			KsnCloudSettingsSubset.KsncliPrivateDat.ReplaceContentWithRange(CheckExistanceAndLoadConfigurationFile(folderPath, "ksncli_private.dat"));

			// One notification after all three loads lets the status and its validation refresh
			// together.
			InvokePropertyChanged(()=>KpsnStatus);
		}

		private byte[] CheckExistanceAndLoadConfigurationFile(string folderPath, string filename)
		{		    
			var file = System.IO.Path.Combine(folderPath, filename);
            if (System.IO.File.Exists(file))
			    return System.IO.File.ReadAllBytes(file);

            _userNotifier.ShowError(_resourceProvider.GetString_KsnSettings_KpsnFileNotFound(file));
			// An empty array rather than null lets the caller pass the result straight to
			// ReplaceContentWithRange.
			return new byte[0];
		}
	}

	/// <summary>
	/// The deployment-information type parameter is used only to type the logging section.
	/// </summary>
	public sealed class SettingsPaneViewModel<TDeploymentInformation>: ViewModelBase where TDeploymentInformation : class, IDeploymentInformation
	{
		public SettingsPaneViewModel( 
			AccessControlViewModel accessControlViewModel, 
			LoggingViewModel<TDeploymentInformation> logging, 
			LogFolderViewModel logFolder,
			BackupConfigurationViewModel backup,
			ConfigurationExportImportViewModel configurationExportImportViewModel, 
			KsnSettingsViewModel ksnSettingsViewModel,
			ProfileCentralizationViewModel profileCentralization,
            ProxySettingViewModel proxySettings)
		{
			AccessControlViewModel = accessControlViewModel;
			Logging = logging;
			LogFolder = logFolder;
			Backup = backup;
			ConfigurationExportImportViewModel = configurationExportImportViewModel;
			KsnSettingsViewModel = ksnSettingsViewModel;
			ProfileCentralization = profileCentralization;
			ProxySettings = proxySettings;
		}

		public AccessControlViewModel AccessControlViewModel { get; private set; }
		public LoggingViewModel<TDeploymentInformation> Logging { get; private set; }
		public LogFolderViewModel LogFolder { get; private set; }
		public BackupConfigurationViewModel Backup { get; private set; }
		public ConfigurationExportImportViewModel ConfigurationExportImportViewModel { get; private set; }
		public KsnSettingsViewModel KsnSettingsViewModel { get; private set; }
		public ProfileCentralizationViewModel ProfileCentralization { get; private set; }		
        public ProxySettingViewModel ProxySettings { get; private set; }
	}
}
