/*
 * Periodic reloader for the MMC that registers IMailboxClusteringModeSubset for reloading every
 * minute, relying on the base class and its delayed job executer to run the reloads.
 */
using System;

using Enterprise.Configuration.UpdateNotifications;
using Enterprise.Common.Threading;

using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antivirus;

namespace Ui.Mmc.Implementation.Configuration
{
	public class MmcSubsetsPeriodicReloader : SubsetsPeriodicReloader
	{
		public MmcSubsetsPeriodicReloader(ISubsetUpdatedEventRaiser eventRaiser, IDelayedJobExecuter delayedJobExecuter)
			: base(eventRaiser, delayedJobExecuter)
		{
			SetPeriodicSubsetReloading(typeof(IMailboxClusteringModeSubset), TimeSpan.FromMinutes(1));
		}
	}
}
