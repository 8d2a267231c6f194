/*
 * Writes verbose messages through a component logger, gated by an optional logger subset. With no
 * subset set, writing is on; otherwise it follows the subset's Enabled flag.
 */
using Enterprise.Common;
using Enterprise.Common.Logging;
using Enterprise.Configuration.Subsets.Ui.Mmc.Presentation;
using System;

namespace Ui.Mmc.Implementation.Logging
{
	public class MmcVerboseLogger : IVerboseLogger
	{
		private readonly IComponentLogger _componentLogger;

		public MmcVerboseLogger(IComponentLogger componentLogger)
		{
			AdvancedGuard.CheckValuesNotNull(new { componentLogger });

			_componentLogger = componentLogger;
		}

		public IMmcLoggerSubset LoggerSubset { get; set; }

		public Boolean WouldWriteNow
		{
			get { return ShouldWrite(); }
		}

		/// <summary>
		/// The message factory is called only when writing is on, so building a message costs
		/// nothing while disabled.
		/// </summary>
		public void Write(Func<String> messageCreator)
		{
			if (ShouldWrite())
			{
				_componentLogger.WriteVerbose(messageCreator());
			}
		}

		private Boolean ShouldWrite()
		{
			return LoggerSubset == null || LoggerSubset.Enabled;
		}
	}
}
