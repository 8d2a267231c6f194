/*
 * Exposes the licenses, profile centralization data and mailbox count text for a licensing pane.
 * The count starts as an "unknown" resource string. After batch loading sets the subset and list
 * properties, OnBatchLoaded reads the centralization state from ProfileCentralizationSubset. It
 * makes the licenses read-only when that state is AlreadyUsedAsService, asks the provider for a
 * count string and raises a change for MailboxCountText. The text's wording depends on whether the
 * state is ProfileServer.
 */
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Enterprise.Configuration.BatchLoading;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
	public sealed class LicensingPaneViewModel : ViewModelBase, IBatchLoadable
	{
		/// <summary>
		/// Holds the count string inserted into MailboxCountText; OnBatchLoaded replaces it.
		/// </summary>
		private string _mailboxCount;
		private readonly IExchangeMailboxCountProvider _exchangeMailboxCountProvider;
		private readonly IResourceProvider _resourceProvider;
		private readonly string _profileName;

		public LicensingPaneViewModel(AllLicensesWithSubscriptionViewModel licenses, 
			Configuration.ProfileCentralizationViewModel profileCentralization,
			IExchangeMailboxCountProvider exchangeMailboxCountProvider,
			IResourceProvider resourceProvider,
			string profileName)
		{
			_exchangeMailboxCountProvider = exchangeMailboxCountProvider;
			_resourceProvider = resourceProvider;
			_profileName = profileName;
			_mailboxCount = _resourceProvider.GetString_Licensing_MailboxCountUnknown();
			Licenses = licenses;
			ProfileCentralization = profileCentralization;
		}

		public AllLicensesWithSubscriptionViewModel Licenses { get; private set; }

		public Configuration.ProfileCentralizationViewModel ProfileCentralization { get; private set; }

		public string MailboxCountText
		{
			// Takes the state from the ProfileCentralization view model, not from the
			// ProfileCentralizationSubset that OnBatchLoaded reads.
			get { return GetMailboxCountTextResource(ProfileCentralization.ProfileEnvironment.State); }
		}

		public IProfileCentralizationSubset ProfileCentralizationSubset { get; set; }

		public IRenviliaDeploymentInformation DeploymentInformation { get; set; }

		public IExchangeMailboxCountList MailboxCountList { get; set; }

		public IExchangeMailboxCountSubset MailboxCountSubset { get; set; }

		public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

		public IProfilesListSubset ProfilesList { get; set; }

		public void OnStartBatchLoading()
		{
		}

		public void OnBatchLoaded()
		{
			// ProfileCentralizationSubset must be set by this point, or this line throws
			// NullReferenceException.
			ProfileCentralizationState profileCentralizationState = ProfileCentralizationSubset.ProfileEnvironment.State;

			Licenses.IsReadonly = profileCentralizationState == ProfileCentralizationState.AlreadyUsedAsService;

			_mailboxCount = GetMailboxCount(profileCentralizationState);
			// Raised by hand because the getter derives its text from _mailboxCount, whose change
			// the view cannot otherwise observe.
			OnPropertyChanged("MailboxCountText");
		}

		private string GetMailboxCountTextResource(ProfileCentralizationState profileCentralizationState)
		{
			return profileCentralizationState == ProfileCentralizationState.ProfileServer
					? _resourceProvider.GetString_Licensing_MailboxCountOnProfileText(_mailboxCount)
					: _resourceProvider.GetString_Licensing_MailboxCountOnServerText(_mailboxCount);
		}

		private string GetMailboxCount(ProfileCentralizationState profileCentralizationState)
		{
			// The four list and subset properties go into the parameters as they stand when this
			// runs, together with the state and the profile name.
			return _exchangeMailboxCountProvider.GetMailboxCountString(new ExchangeMailboxCountProviderParameters(
				MailboxCountList, MailboxCountSubset, ProfilesList, ServerProductInstallationList, profileCentralizationState, _profileName));
		}
	}
}
