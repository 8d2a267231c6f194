// Stand-in for the maker's framework (Enterprise.Configuration): a holder of subsets filled by the batch loader, telling when they are loaded.
using System;
using Enterprise.Configuration.BatchLoading;

namespace Enterprise.Configuration
{
    public abstract class SettingsContainer : IBatchLoadable
    {
        public event Action SettingsUpdated = delegate { };

        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
            SettingsUpdated();
        }
    }
}
