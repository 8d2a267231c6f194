using System.Windows.Input;

using Enterprise.Common.Threading;
using Enterprise.Configuration;

using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils
{
	/// <summary>
	/// This class is nessessary to circumvent MMC peculiarity - when navigation happens,
	/// MMC checks if some commands are enabled *before* loaders are launched
	/// </summary>
	public sealed class PostLoadViewModelAdjuster : ILoader
	{
		private readonly ISynchronizationContext _synchronizationContext;

		public PostLoadViewModelAdjuster(FilteredBackupDataViewModel backupDataViewModel, ISynchronizationContext synchronizationContext, IContextActionsProvider contextActionsProvider)
		{
			_synchronizationContext = synchronizationContext;

			// Context actions are attached once at construction, not on each Load.
			backupDataViewModel.SetContextActionsProvider(contextActionsProvider);
		}

		public void Load()
		{
			// Posted so that command states are re-evaluated on the synchronization context after
			// loading.
			_synchronizationContext.Post(CommandManager.InvalidateRequerySuggested);
		}
	}
}
