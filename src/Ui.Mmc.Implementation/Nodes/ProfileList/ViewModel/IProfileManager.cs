/*
 * Manages profiles and their servers. It holds the current list, reloads it, creates, renames and
 * deletes profiles, and raises events when the list or a single profile changes.
 */
using System;
using Configuration.SecurityForExchange.Profiles;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{
    public interface IProfileManager
    {
        IProfileSettings[] Profiles { get; }

        void Reload();

        void CreateNew();

        void Rename(string profileName);

        void Delete(string profileName);

        void AddNewServerToProfile(string profileName);

        void RemoveServerFromProfile(string serverName);

        event Action ProfileListModified;

        event Action<IProfileSettings> ProfileModified;

        bool IsActiveDirectoryAccessible { get; }
    }
}
