/*
 * Backup context loader for profile-based backups. Before each load it asks the provider to update
 * its sources, and it reloads the reader whenever the provider reports a source change.
 */
using System;

using Enterprise.Common;
using Enterprise.Common.Services;
using Enterprise.Common.Threading;
using Enterprise.Configuration;

using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils
{
	public sealed class ProfileBackupContextLoader : BackupContextLoader, IDisposable
	{
		private readonly ProfileBackupPresentationProvider _profileBackupPresentationProvider;
		private readonly Action _profileBackupPresentationProviderSourceChangedReaction;

		public ProfileBackupContextLoader(
			ProfileBackupPresentationProvider backupPresentationProvider,
			BackupPaneModel model,
			ISynchronizationContext synchronizationContext)
			: base(backupPresentationProvider, model, synchronizationContext)
		{
			_profileBackupPresentationProvider = backupPresentationProvider;
			// The delegate from Weak.Action is kept in a field so that Dispose removes exactly the
			// instance that was added.
			_profileBackupPresentationProviderSourceChangedReaction = Weak.Action(ReloadBackupReader);

			_profileBackupPresentationProvider.SourceChanged += _profileBackupPresentationProviderSourceChangedReaction;
		}

		public override void Load()
		{
			// Sources are updated first so that base.Load builds the reader from the current ones.
			_profileBackupPresentationProvider.UpdateSources();

			base.Load();
		}

		public void Dispose()
		{
			_profileBackupPresentationProvider.SourceChanged -= _profileBackupPresentationProviderSourceChangedReaction;
		}
	}
}
