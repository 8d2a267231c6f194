/*
 * Runs the wrapped asynchronous command whenever the MMC host raises Saving. Dispose detaches it,
 * which works because method-group delegates to the same target and method compare equal.
 */
using System;

using Enterprise.Ui.Mmc;

namespace Ui.Mmc.Implementation.Commands
{
	public sealed class AsyncSaveCommand : DelegatingAsyncCommand, IDisposable
	{
		private readonly IMmcControlHost _mmcControlHost;

		public AsyncSaveCommand(IAsyncCommandExecuterWithAwaiter asyncCommandExecuter, IMmcControlHost mmcControlHost)
			: base(asyncCommandExecuter)
		{
			_mmcControlHost = mmcControlHost;
			_mmcControlHost.Saving += Execute;
		}

		public void Dispose()
		{
			_mmcControlHost.Saving -= Execute;
		}
	}
}
