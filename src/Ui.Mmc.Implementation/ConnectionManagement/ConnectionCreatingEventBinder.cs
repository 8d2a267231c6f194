/*
 * Hooks a server-name test into connection adding. A connection is cancelled when the tester
 * rejects the server, and a cancellation set by an earlier handler is kept.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc.ConnectionManagement;

namespace Ui.Mmc.Implementation.ConnectionManagement
{
	public sealed class ConnectionCreatingEventBinder
	{
		private readonly System.Predicate<string> _connectionTester;

		public ConnectionCreatingEventBinder(System.Predicate<string> connectionTester)
		{
			AdvancedGuard.CheckValuesNotNull(new { connectionTester });
			_connectionTester = connectionTester;
		}

		public void OnConnectionCreating(object sender, ConnectionAddingEventArgs args)
		{
			AdvancedGuard.CheckValuesNotNull(new { args });
			// The short-circuit OR skips the tester entirely when Cancel is already true.
			args.Cancel = args.Cancel || !_connectionTester(args.ServerName);
		}
	}
}
