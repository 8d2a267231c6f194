/*
 * Keeps the scope node's children in step with a list of profile settings. Child nodes are made by
 * an injected factory and indexed by profile name. Server lookups are passed on to an injected
 * finder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Ui.Mmc;
using Microsoft.ManagementConsole;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList;

namespace Ui.Mmc.Implementation.Nodes.ProfileList {
    public sealed class ProfileListNode : ResultPaneNode, IProfileListNavigator, IServerListNavigator
    {
        private readonly Func<IProfileSettings, ResultPaneNode> _createProfileNode;
        private readonly Func<string, ScopeNode> _findServerNode;
        /// <summary>
        /// The case-insensitive comparer means names such as "A" and "a" share one child node.
        /// </summary>
        private readonly Dictionary<string, ResultPaneNode> _profileNodes = new Dictionary<string, ResultPaneNode>(StringComparer.OrdinalIgnoreCase);

        public ProfileListNode(Func<IProfileSettings, ResultPaneNode> createProfileNode, Func<string, ScopeNode> findServerNode)
        {
            _createProfileNode = createProfileNode;
            _findServerNode = findServerNode;
        }

        public event Action<ResultPaneNode> ProfileNodeRemoved = delegate { };

        public void Rebuild(IEnumerable<IProfileSettings> profiles)
        {
            var profileList = profiles.ToList();
            // A node is dropped when no incoming profile both matches its key and has the same
            // DisplayName, so a renamed profile loses its node here and gets a new one in the loop
            // below. ToList copies the matches first, because removing entries from the dictionary
            // while still enumerating it would throw.
            foreach (var pair in _profileNodes.Where(pair => !profileList.Any(profile => profile.ProfileEquals(pair.Key) && profile.DisplayName == pair.Value.DisplayName)).ToList())
            {
                _profileNodes.Remove(pair.Key);
                Children.Remove(pair.Value);
                // Raised only after the node has left both the map and Children, so handlers see
                // it already detached.
                ProfileNodeRemoved(pair.Value);
            }
            // The Where is evaluated lazily while the map is being filled. So if the list holds
            // "P" and then "p", the second is skipped because "P" was added moments earlier.
            foreach (var profile in profileList.Where(profile => !_profileNodes.ContainsKey(profile.Name)))
            {
                var profileNode = _createProfileNode(profile);
                _profileNodes[profile.Name] = profileNode;
                Children.Add(profileNode);
            }
        }

        public bool TryFindProfileNode(string profileName, out ScopeNode node)
        {
            ResultPaneNode profileNode;
            // The null check comes first because Dictionary.TryGetValue throws
            // ArgumentNullException on a null key.
            node = profileName != null && _profileNodes.TryGetValue(profileName, out profileNode) ? profileNode : null;
            return node != null;
        }

        public bool TryFindServerNode(string serverIdentity, out ScopeNode node)
        {
            node = _findServerNode(serverIdentity);
            return node != null;
        }
    }
}
