/*
 * Manages security profiles in the management console: creating, renaming and deleting profiles,
 * and adding or removing member servers. Each public action first asks the user through a
 * requester or confirmation dialog. It then runs the change inside the trackable operation
 * performer through ModifyProfile or ModifyProfileList, which call the profile configuration
 * manager. After a change, ReloadCore raises ProfileListModified or ProfileModified, or shows a
 * message, through the synchronization context. When Active Directory is not reachable and the
 * installation is not a stub, the initial reload is skipped and profile creation is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Microsoft.ManagementConsole.Advanced;
using Ui.Mmc.Implementation.Configuration;
using Common.ActiveDirectoryConfigurationStorage;
using Common.Configuration;
using Ui.Mmc.Implementation.Dialogs;
using Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel;
using Enterprise.Ui.Mmc.InputServices;



namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{
	public class ProfileManager : IProfileManager
	{
		public ProfileManager(ProfileConfigurationManager profileConfigurationManager, ISubsetTypeManager subsetTypeManager, IProfileArtifactsInActiveDirectoryRemover profileArtifactsRemover,
							  ITrackableAsyncOperationPerformer operationPerformer, IEntityRequester<string> newProfileNameRequester, IEntityRequester<string> renamedProfileNameRequester,
							  INewProfileMemberRequester newProfileMemberRequester, IConfirmationRequester confirmationRequester, IJobExecuter jobExecutor,
							  ISynchronizationContext synchronizationContext, IResourceProvider resourceProvider, IObjectCreator objectCreator, IDialogPresenter dialogPresenter,
							  IDefaultNameGenerator defaultNameGenerator, IActiveDirectoryPartitionResolver activeDirectoryPartitionResolver, bool isStubInstallation)
		{
			this._profileConfigurationManager = profileConfigurationManager;
			this._subsetTypeManager = subsetTypeManager;
			this._profileArtifactsRemover = profileArtifactsRemover;
			this._operationPerformer = operationPerformer;
			this._newProfileNameRequester = newProfileNameRequester;
			this._renamedProfileNameRequester = renamedProfileNameRequester;
			this._confirmationRequester = confirmationRequester;
			this._jobExecutor = jobExecutor;
			this._synchronizationContext = synchronizationContext;
			this._resourceProvider = resourceProvider;
			this._newProfileMemberRequester = newProfileMemberRequester;
			this._objectCreator = objectCreator;
			this._dialogPresenter = dialogPresenter;
			this._defaultNameGenerator = defaultNameGenerator;

			// A stub installation counts as accessible even without Active Directory. The first
			// reload is queued only when access is available.
			this.IsActiveDirectoryAccessible = isStubInstallation || activeDirectoryPartitionResolver.IsActiveDirectoryAvailable;
			if (this.IsActiveDirectoryAccessible)
				this.Reload();
		}

		#region IProfileManager Members

		/// <summary>
		/// Both events start with a no-op delegate, so raising them with no subscribers needs no
		/// null check.
		/// </summary>
		public event Action ProfileListModified = Actions.DoNothing;
		public event Action<IProfileSettings> ProfileModified = Actions.DoNothing;

		public IProfileSettings[] Profiles
		{
			get
			{
				try
				{
					// Each profile's Members is replaced by a new list from the object creator,
					// sorted by ServerIdentity, and the profiles are sorted by DisplayName. If
					// reading throws ActiveDirectoryHumanReadableException, the caller gets an
					// empty array instead.
					return this._profileConfigurationManager.GetProfiles()
						.Select(profile =>
						{
							var clonnedList = this._objectCreator.CreateObject<IList<IProfileMember>>();
							clonnedList.AddRange(profile.Members.OrderBy(server => server.ServerIdentity));
							profile.Members = clonnedList;

							return profile;
						})
						.OrderBy(profile => profile.DisplayName)
						.ToArray();
				}
				catch (ActiveDirectoryHumanReadableException)
				{
					return new IProfileSettings[0];
				}
			}
		}

		public bool IsActiveDirectoryAccessible { get; }

		public void Reload()
		{
			// The reload is only queued on the job executor; ProfileListModified fires later,
			// through the synchronization context.
			this._jobExecutor.Add(() => this.ReloadCore(() => this.ProfileListModified()));
		}

		public void CreateNew()
		{
			// Without Active Directory access, a hand-icon message box says profiles cannot be
			// created here, and no name is requested.
			if (!this.IsActiveDirectoryAccessible)
			{
				this._dialogPresenter.ShowDialog(new MessageBoxParameters
				{
					Buttons = MessageBoxButtons.OK,
					Icon = MessageBoxIcon.Hand,
					Text = this._resourceProvider.GetString_Profiles_ProfileCannotBeCreatedOnEdge()
				});

				return;
			}

			this.CreateNew(this._newProfileNameRequester);
		}

		public void Rename(string profileName)
		{
			Guard.CheckNotEmpty(profileName, nameof(profileName));

			// The requester gets the rename callback plus the profile's current display name as
			// its starting value.
			this._renamedProfileNameRequester.Request(
				changedProfileDisplayName => this.ModifyProfile(
					this._resourceProvider.GetString_Profiles_RenameProfileCaption(),
					profileName,
					(profilesList, profileToRename) =>
					{
						// The uniqueness check is skipped when the new name differs only by case,
						// so renaming "Alpha" to "ALPHA" does not collide with the profile itself.
						// A real clash throws HumanReadableException before DisplayName is set.
						if (string.Compare(profileToRename.DisplayName, changedProfileDisplayName, StringComparison.OrdinalIgnoreCase) != 0)
							this.CheckProfileDisplayNameIsUnique(changedProfileDisplayName, profilesList);

						profileToRename.DisplayName = changedProfileDisplayName;
					},
					_ => this.ProfileListModified()),
				this._profileConfigurationManager.GetProfiles().GetProfileDisplayName(profileName));
		}

		public void Delete(string profileName)
		{
			Guard.CheckNotEmpty(profileName, nameof(profileName));

			// The profile is read here only to build the confirmation text. The removal itself
			// looks the profile up again by name in the list being modified.
			var profile = this._profileConfigurationManager.GetProfiles().GetProfileByName(profileName);
			this._confirmationRequester.RequestConfirmation(
				this.GetProfileRemovalConfirmationMessage(profile),
				() => this.ModifyProfileList(
					this._resourceProvider.GetString_Profiles_DeleteProfileCaption(profile.DisplayName),
					profilesList =>
					{
						profilesList.Profiles.Remove(profilesList.GetProfileByName(profileName));
						// Besides the list entry, the profile's artifacts in Active Directory are
						// removed by name inside the same operation.
						this._profileArtifactsRemover.RemoveProfileArtifacts(profileName);

						return true;
					}),
				ConfirmationDefaultMessageBoxButton.SecondButton);
		}

		public void AddNewServerToProfile(string profileName)
		{
			// A profile that is incompatible with the servers needs the user's OK on a version
			// warning. Cancel ends the action before any server name is requested.
			if (!this._profileConfigurationManager.IsProfileCompatibleWithServers(profileName) && !this.IsVersionWarningAccepted())
				return;

			// The requester is given the profile's display name before it is shown.
			this._newProfileMemberRequester.ProfileDisplayName = this._profileConfigurationManager.GetProfiles().GetProfileDisplayName(profileName);
			this.AddNewServerToProfile(this._newProfileMemberRequester, profileName);
		}

		public void AddNewServerToProfile(IEntityRequester<string> serverNameRequester, string profileName)
		{
			serverNameRequester.Request(this.MakeInserterOfNewServerToProfile(profileName));
		}

		public Action<string> MakeInserterOfNewServerToProfile(string profileName)
		{
			return serverName => this.ModifyProfile(
				this._resourceProvider.GetString_Profile_ServerIsBeingAddingToProfile(),
				profileName,
				(profileList, profile) =>
				{
					// A server that is already a member of any profile is left as it is without a
					// message. ModifyProfile still completes and ProfileModified is still raised
					// for this profile.
					if (profileList.Profiles.SelectMany(it => it.Members)
						.Any(member => member.ProfileMemberEquals(serverName)))
					{
						return;
					}

					// New members are created through the subset type manager and identified only
					// by the entered server name.
					var newMember = this._subsetTypeManager.CreateObject<IProfileMember>();
					newMember.ServerIdentity = serverName;
					profile.Members.Add(newMember);
				},
				profileToModify => this.ProfileModified(profileToModify)
			);
		}

		public void RemoveServerFromProfile(string serverName)
		{
			this._confirmationRequester.RequestConfirmation(
				this._resourceProvider.GetString_Profile_RemoveMemberFromProfileConfirmation(serverName),
				() => this._operationPerformer.Execute(
					this._resourceProvider.GetString_Profile_ServerIsBeengRemovingFromProfile(),
					() =>
					{
						// The server's profile is looked up before the server is removed, and that
						// profile object is what ProfileModified receives.
						var profile = this._profileConfigurationManager
							.GetProfiles()
							.GetServerProfile(serverName);

						this._profileConfigurationManager.RemoveServerFromProfile(serverName);
						this.ReloadCore(() => this.ProfileModified(profile));
					}
				),
				ConfirmationDefaultMessageBoxButton.SecondButton);
		}

		public void CreateNew(IEntityRequester<string> entityRequester)
		{
			// The suggested starting name comes from the default name generator, given the display
			// names of all current profiles.
			entityRequester.Request(
				newProfileName => this.ModifyProfileList(
					this._resourceProvider.GetString_Profiles_CreateProfileCaption(),
					profilesList =>
					{
						// A display name already used by any profile, ignoring case, throws
						// HumanReadableException and nothing is added.
						this.CheckProfileDisplayNameIsUnique(newProfileName, profilesList);

						var newProfile = this._subsetTypeManager.CreateObject<IProfileSettings>();
						// Name is an identifier built from the display name plus a new GUID, while
						// DisplayName keeps the text exactly as entered.
						newProfile.Name = GenerateNewProfileName(newProfileName);
						newProfile.DisplayName = newProfileName;
						profilesList.Profiles.Add(newProfile);
						return true;
					}),
				this._defaultNameGenerator.GetNewName(this._profileConfigurationManager.GetProfiles().Select(profile => profile.DisplayName).ToList()));
		}

		#endregion

		#region Implementation

		private string GetProfileRemovalConfirmationMessage(IProfileSettings profile)
		{
			// A profile with at least one member gets the not-empty confirmation text; an empty
			// profile gets the plain text.
			return profile.Members.Any()
				? this._resourceProvider.GetString_Profiles_ConfirmNotEmptyProfileDeletion(profile.DisplayName)
				: this._resourceProvider.GetString_Profiles_ConfirmProfileDeletion(profile.DisplayName);
		}

		void ModifyProfile(string dialogCaption, string profileName, Action<IProfilesListSubset, IProfileSettings> modifyProfile, Action<IProfileSettings> raiseEvent)
		{
			this._operationPerformer.Execute(dialogCaption,
				() =>
				{
					// The profile is matched by ProfileEquals on its name; SingleOrDefault throws
					// if two profiles match.
					var profileToModify = this._profileConfigurationManager.GetProfiles().SingleOrDefault(profile => profile.ProfileEquals(profileName));
					if (profileToModify == null)
					{
						// When the profile is gone, the not-found message and then
						// ProfileListModified are each sent separately through the synchronization
						// context, and no change is made.
						this.ReloadCore(
							() => this._dialogPresenter.ShowDialog(new MessageBoxParameters
							{
								Buttons = MessageBoxButtons.OK,
								Icon = MessageBoxIcon.Exclamation,
								Text = this._resourceProvider.GetString_Profiles_ProfileNotFound()
							}));
						this.ReloadCore(() => this.ProfileListModified());

						return;
					}

					this._profileConfigurationManager.ModifyProfile(profileName, modifyProfile);

					// raiseEvent receives the profile object read before the change, not a
					// reloaded one.
					this.ReloadCore(() => raiseEvent(profileToModify));
				}
			);
		}

		void ModifyProfileList(string caption, Func<IProfilesListSubset, bool> modifyProfileList)
		{
			this._operationPerformer.Execute(caption, () =>
			{
				// When the configuration manager returns false, no event is raised.
				if (!this._profileConfigurationManager.ModifyProfileList(modifyProfileList))
					return;

				this.ReloadCore(() => this.ProfileListModified());
			}
			);
		}

		void ReloadCore(Action riseEvent)
		{
			// Despite its name, this loads nothing: it hands the callback to the synchronization
			// context's Send. Every ProfileListModified and ProfileModified raised by this class
			// passes through it.
			this._synchronizationContext.Send(riseEvent);
		}

		private bool IsVersionWarningAccepted()
		{
			// Returns true only when the user presses OK on the warning.
			return this._dialogPresenter.ShowDialog(new MessageBoxParameters
			{
				Buttons = MessageBoxButtons.OKCancel,
				Icon = MessageBoxIcon.Exclamation,
				Text = this._resourceProvider.GetString_Profile_VersionWarning()
			}) == DialogResult.OK;
		}

		private void CheckProfileDisplayNameIsUnique(string profileDisplayName, IProfilesListSubset profilesList)
		{
			if (ExistsProfileWithDisplayName(profilesList, profileDisplayName))
			{
				throw new HumanReadableException(this._resourceProvider.GetString_Profiles_ProfileWithSuchNameAlreadyExists(profileDisplayName));
			}
		}

		private static bool ExistsProfileWithDisplayName(IProfilesListSubset profilesList, string profileDisplayName)
		{
			return profilesList.Profiles.Any(profile => string.Compare(profile.DisplayName, profileDisplayName, StringComparison.OrdinalIgnoreCase) == 0);
		}

		private static string GenerateNewProfileName(string newProfileName)
		{
			// Example: "Sales: EU/West" becomes "Sales_ EU_West" and then gets a 36-character GUID
			// appended. With the 28-character cap on the name part, the result is at most 64
			// characters long.
			const int maxSubsetNamePartLength = 28;

			var normalized = ReplaceInvalidCharacters(newProfileName);
			var subsetNamePart = normalized.Length > maxSubsetNamePartLength
				? normalized.Substring(0, maxSubsetNamePartLength)
				: normalized;

			return subsetNamePart + Guid.NewGuid().ToString("D");
		}

		private static string ReplaceInvalidCharacters(string profileName)
		{
			return new string(profileName.Select(ReplaceInvalidCharacter).ToArray());
		}

		private static char ReplaceInvalidCharacter(char character)
		{
			// Letters and digits, including non-Latin ones, and the listed symbols are kept; every
			// other character, such as ':' or '/', becomes '_'.
			return char.IsLetterOrDigit(character) || "!@$%^& _-«‘()[]{}|№=".Contains(character) ? character : '_';
		}

		readonly ProfileConfigurationManager _profileConfigurationManager;
		readonly ISubsetTypeManager _subsetTypeManager;
		readonly IProfileArtifactsInActiveDirectoryRemover _profileArtifactsRemover;
		readonly ITrackableAsyncOperationPerformer _operationPerformer;
		readonly IEntityRequester<string> _newProfileNameRequester;
		readonly IEntityRequester<string> _renamedProfileNameRequester;
		readonly INewProfileMemberRequester _newProfileMemberRequester;
		readonly IConfirmationRequester _confirmationRequester;
		readonly IJobExecuter _jobExecutor;
		readonly ISynchronizationContext _synchronizationContext;
		readonly IResourceProvider _resourceProvider;
		readonly IObjectCreator _objectCreator;
		readonly IDialogPresenter _dialogPresenter;
		readonly IDefaultNameGenerator _defaultNameGenerator;

		#endregion

	}
}
