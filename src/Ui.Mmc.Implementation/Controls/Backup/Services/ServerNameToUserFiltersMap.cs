/*
 * Keeps one user-filters subset per server name inside the collection it is given, creating a
 * missing subset on demand through the object creator and announcing each addition through
 * UserFiltersListsChanged. The collection reference is stored, not copied, so new subsets land in
 * the caller's collection too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Enterprise.Common;
using Enterprise.Common.Aop;
using Enterprise.Configuration;

using Configuration.SecurityForExchange.Backup;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public sealed class ServerNameToUserFiltersMap
    {
        public ServerNameToUserFiltersMap(IObjectCreator objectFactory, ICollection<IUserFiltersListSubset> userFiltersListsForAllServers)
        {
            _objectFactory = objectFactory;
            _userFiltersListsForAllServers = userFiltersListsForAllServers;
        }

        public IUserFiltersListSubset EnsureSubsetForServerExists([NotEmpty] string serverName)
        {
            Func<IUserFiltersListSubset, bool> subsetByServerNameIs = item => item.ServerName == serverName;

            // An existing subset is returned without raising the event; Single throws if two
            // subsets carry the same name.
            if (_userFiltersListsForAllServers.Any(subsetByServerNameIs))
            {
                return _userFiltersListsForAllServers.Single(subsetByServerNameIs);
            }

            var newSubset = _objectFactory.CreateObject<IUserFiltersListSubset>();
            newSubset.ServerName = serverName;
            _userFiltersListsForAllServers.Add(newSubset);

            // Raised after the add, so handlers already see the new subset; the event starts as a
            // no-op, so raising it needs no null check.
            UserFiltersListsChanged();

            return _userFiltersListsForAllServers.Single(subsetByServerNameIs);
        }

        public event Action UserFiltersListsChanged = Actions.DoNothing;

        private readonly IObjectCreator _objectFactory;
        private readonly ICollection<IUserFiltersListSubset> _userFiltersListsForAllServers;
    }
}
