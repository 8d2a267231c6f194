/*
 * Adds profile lookup helpers to IProfileManager: Find fetches a profile by name from the
 * manager's Profiles, and SubscribeToProfileChange runs a callback on every ProfileModified event
 * whose profile ProfileEquals the given name.
 */
using System;
using Configuration.SecurityForExchange.Profiles;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{
    public static class ProfileManagerExtension
    {
        public static IProfileSettings Find(this IProfileManager profileManager, string profileName)
        {
            return profileManager.Profiles.GetProfileByName(profileName);
        }

        public static void SubscribeToProfileChange(this IProfileManager profileManager, string profileName,
            Action handleChange)
        {
            profileManager.ProfileModified += modifiedProfile =>
            {
                if (modifiedProfile.ProfileEquals(profileName))
                {
                    handleChange();
                }
            };
        }
    }
}
