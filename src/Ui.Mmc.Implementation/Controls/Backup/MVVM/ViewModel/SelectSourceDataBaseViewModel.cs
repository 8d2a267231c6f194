/*
 * Lets the user pick a backup source from server product installations, grouped by database server
 * and database name. The constructor builds Sources once, preselects the first source and its
 * first affected server, and registers two validations. The first requires a selected source; the
 * second requires a non-blank watchdog name on it. SelectSource restores an earlier choice by
 * matching BackupName against the built list and then copies the watchdog name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Network;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class SelectSourceDataBaseViewModel : ViewModelBase
    {
        private readonly ICollection<IServerProductInstallation3> _serverProductInstallation;
        private ProfileBackupSourceViewModel _selectedSource;

        public SelectSourceDataBaseViewModel(ICollection<IServerProductInstallation3> serverProductInstallation,
                                             IResourceProvider resourceProvider)
        {
            _serverProductInstallation = serverProductInstallation;
            PopulateSources();

            AddValidatedProperty(() => SelectedSource,
                () => SelectedSource != null,
                resourceProvider.GetString_Backup_Source_DataBaseServer_IsEmpty());
            // The null check keeps this rule evaluable when nothing is selected; the first rule
            // already reports that case.
            AddValidatedProperty(() => SelectedSource.SelectedWatchdogName,
                () => SelectedSource != null && SelectedSource.SelectedWatchdogName.IsNotBlank(),
                resourceProvider.GetString_Backup_Source_MasterServer_IsEmpty());
        }

        public ICollection<ProfileBackupSourceViewModel> Sources { get; private set; }

        [NullIsOk]
        public ProfileBackupSourceViewModel SelectedSource
        {
            get { return _selectedSource; }
            set
            {
                _selectedSource = value;
                // Notifies all properties, not only SelectedSource.
                OnPropertiesChanged();
            }
        }

        public void SelectSource([NullIsOk]ProfileBackupSourceViewModel sourceToSelect)
        {
            if (sourceToSelect == null)
                return;

            // Matching is by BackupName, and the instance from Sources is selected rather than the
            // argument. When nothing matches, the current selection stays unchanged.
            var source = Sources.FirstOrDefault(candidate => candidate.BackupName == sourceToSelect.BackupName);
            if (source == null)
                return;
            SelectedSource = source;
            SelectedSource.SelectedWatchdogName = sourceToSelect.SelectedWatchdogName;
        }

        private void PopulateSources()
        {
            // The local server alias is first replaced by the installation's own FQDN, then both
            // names are upper-cased invariantly. Names differing only in case therefore merge. For
            // example, two servers using "dbhost"/"DBHOST" with the same database form one source
            // whose AffectedServers lists both FQDNs, sorted and without duplicates.
            Sources = _serverProductInstallation
                .GroupBy(installation => new
                {
                    SqlServerName = GetAbsoluteSqlServerName(installation).ToUpperInvariant(),
                    DatabaseName = installation.BackendDatabaseConfiguration.DatabaseName.ToUpperInvariant()
                })
                .OrderBy(grp => grp.Key.SqlServerName).ThenBy(grp => grp.Key.DatabaseName)
                .Select(grp => new ProfileBackupSourceViewModel(grp.Key.SqlServerName, grp.Key.DatabaseName)
                {
                    AffectedServers = grp
                        .Select(installation => installation.ServerFqdn)
                        .Distinct()
                        .OrderBy(name => name)
                })
                .ToList();

            // With no installations there are no sources and SelectedSource stays null. Otherwise
            // First() cannot fail, because every group holds at least one installation.
            SelectedSource = Sources.FirstOrDefault();
            if (SelectedSource != null)
                SelectedSource.SelectedWatchdogName = SelectedSource.AffectedServers.First();
        }

        /// <summary>
        /// Makes the server name absolute by substituting the installation's FQDN for a local
        /// alias, so the same local alias on different machines does not collapse into one group.
        /// </summary>
        private static string GetAbsoluteSqlServerName(IServerProductInstallation3 installation)
        {
            return installation
                .BackendDatabaseConfiguration
                .SqlServerName
                .ReplaceLocalServerAliasWith(installation.ServerFqdn);
        }
    }
}
