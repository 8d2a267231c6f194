/*
 * Human-readable exception that the configuration wrapper throws for directory failures, keeping
 * the original exception as inner exception.
 */
using System;
using Enterprise.Common;
namespace Ui.Mmc.Implementation.Configuration
{
	[Serializable]
	public class ActiveDirectoryHumanReadableException : HumanReadableException
	{
		public ActiveDirectoryHumanReadableException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
