/*
 * Loads the backup view by creating a reader adapter over the provider's current backup
 * presentation and handing it to the pane model. ReloadBackupReader is protected so subclasses can
 * rerun it.
 */
using Configuration.SecurityForExchange.Backup;

using Enterprise.Common.Threading;
using Enterprise.Configuration;

using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils
{
	public class BackupContextLoader : ILoader
	{
		private readonly IBackupPresentationProvider _backupPresentationProvider;
		private readonly BackupPaneModel _model;
		private readonly ISynchronizationContext _synchronizationContext;

		public BackupContextLoader(
			IBackupPresentationProvider backupPresentationProvider,
			BackupPaneModel model,
			ISynchronizationContext synchronizationContext)
		{
			_backupPresentationProvider = backupPresentationProvider;
			_model = model;
			_synchronizationContext = synchronizationContext;
		}

		public virtual void Load()
		{
			ReloadBackupReader();
		}

		protected void ReloadBackupReader()
		{
			var reader = new BackupPresentationAdapter(_backupPresentationProvider.GetBackupPresentation());
			// The adapter is built on the calling thread; only the assignment to the model is
			// posted to the synchronization context.
			_synchronizationContext.Post(() => _model.BackupReader = reader);
		}
	}
}
