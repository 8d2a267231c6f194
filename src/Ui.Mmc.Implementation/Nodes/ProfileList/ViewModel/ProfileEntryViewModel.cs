/*
 * Presents one profile as a selectable list entry with its member servers, plus a second, filtered
 * collection of those members for a search box. The full member list is fixed at construction, and
 * setting FilterString refills the observable collection from it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Common.Configuration;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common.Collections;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{



	public class ProfileEntryViewModel : ViewModelBase
	{
		private bool _isSelected;
		private readonly ReadOnlyCollection<ProfileMemberViewModel> _members;
		private string _filterString;

		public ProfileEntryViewModel(IProfileSettings profileSettings, IServerProductInstallationList3 serverProductInstallationList)
		{
			Name = profileSettings.Name;
			DisplayName = profileSettings.DisplayName;
			// Members are resolved against the given installation list. Any property change on a
			// member is passed on to this entry through OnPropertiesChanged.
			_members = profileSettings.Members(serverProductInstallationList).Select(installation => new ProfileMemberViewModel(installation)).ToReadOnlyCollection();
			foreach (var member in _members)
			{
				member.PropertyChanged += OnMembersPropertiesChange;
			}
			MembersWithSearchQuery = new ObservableCollection<ProfileMemberViewModel>(_members);
		}

		public string Name { get; set; }

		public string DisplayName { get; set; }

		public ObservableCollection<ProfileMemberViewModel> MembersWithSearchQuery { get; private set; }

		public string FilterString
		{
			set
			{
				_filterString = value?.ToLowerInvariant();

				// The same collection instance is refilled in place, so bindings to it keep
				// working. A filter of "EX" becomes "ex" and keeps a member shown as "mail-ex01",
				// while a null or empty filter restores every member.
				MembersWithSearchQuery.ReplaceContentWithRange(string.IsNullOrEmpty(_filterString)
																   ? _members
																   : _members.Where(member => member.DisplayName.ToLowerInvariant().Contains(_filterString)));
			}
		}

		public bool IsSelected
		{
			get
			{
				return this._isSelected;
			}

			set
			{
				this._isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		void OnMembersPropertiesChange(object sender, PropertyChangedEventArgs args)
		{
			this.OnPropertiesChanged();
		}
	}
}
