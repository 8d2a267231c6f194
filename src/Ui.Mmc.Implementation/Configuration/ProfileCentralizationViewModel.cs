/*
 * Holds a profile centralization subset and the environment taken from it, for binding. Assigning
 * the subset copies its environment into ProfileEnvironment, which raises a property change; the
 * subset property itself raises none.
 */
using Configuration.SecurityForExchange.Profiles;

using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Configuration
{
	public sealed class ProfileCentralizationViewModel : ViewModelBase
	{
		private ProfileCentralizationEnvironment _profileEnvironment;
		private IProfileCentralizationSubset _profileCentralization;

		public ProfileCentralizationViewModel()
		{
		}

		public ProfileCentralizationViewModel(ProfileCentralizationEnvironment profileEnvironment)
		{
			_profileEnvironment = profileEnvironment;
		}

		public ProfileCentralizationEnvironment ProfileEnvironment
		{
			get { return _profileEnvironment; }
			private set
			{
				_profileEnvironment = value;
				InvokePropertyChanged(() => ProfileEnvironment);
			}
		}

		public IProfileCentralizationSubset ProfileCentralization
		{
			get { return _profileCentralization; }
			set
			{
				_profileCentralization = value;
				// The assigned subset must not be null, since its environment is read here.
				ProfileEnvironment = _profileCentralization.ProfileEnvironment;
			}
		}
	}
}
