/*
 * Wraps another configuration manager so that a subset it loads as null is replaced by the subset
 * the default-subset provider gives for that interface. Saves pass straight through unchanged.
 * Neither dependency is checked for null, so both must be supplied.
 */
using System;

using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;

namespace Ui.Mmc.Implementation.Configuration
{
	public sealed class ProtectedSubsetsInUiAwareConfigurationManagerWrapper : IConfigurationManager
	{
		private readonly IConfigurationManager _wrappedConfigurationManager;
		private readonly IDefaultSubsetProvider _defaultSubsetProvider;

		public ProtectedSubsetsInUiAwareConfigurationManagerWrapper(IConfigurationManager wrappedConfigurationManager, IDefaultSubsetProvider defaultSubsetProvider)
		{
			_wrappedConfigurationManager = wrappedConfigurationManager;
			_defaultSubsetProvider = defaultSubsetProvider;
		}

		public object Load(Type subsetInterface)
		{
			// A non-null stored subset always wins; the default provider is asked only when the
			// wrapped manager returns null.
			return _wrappedConfigurationManager.Load(subsetInterface) ?? _defaultSubsetProvider.GetDefaultSubset(subsetInterface);
		}

		public void Save(object subset)
		{
			_wrappedConfigurationManager.Save(subset);
		}
	}
}
