// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.ExchangeServer, Enterprise.Configuration.ClientHolder.Helpers): the Exchange stores of a server and which of them the background scan covers.
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Configuration.Persistence;
using Configuration.SecurityForExchange.SubsetsClassification;

namespace Configuration.SecurityForExchange.ExchangeServer
{
    public enum ExchangeStoreType
    {
        Local,
        Public
    }

    public interface IExchangeStore
    {
        ExchangeStoreType StoreType { get; set; }

        string OwningServer { get; set; }

        string StoreName { get; set; }
    }

    public interface IStoragesSubset
    {
        IList<IExchangeStore> Stores { get; }
    }

    public interface IExchangeStoreState
    {
        string OwningServer { get; set; }

        string StoreName { get; set; }

        bool ScanningEnabled { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IGlobalExchangeStoreStates2
    {
        IList<IExchangeStoreState> StoreStates { get; }
    }
}

namespace Enterprise.Configuration.ClientHolder.Helpers
{
    public static class GlobalExchangeStoreStatesHelper
    {
        public static bool IsScanningEnabledForStore(IGlobalExchangeStoreStates2 states, IExchangeStore store)
        {
            var state = Find(states, store);
            return state != null && state.ScanningEnabled;
        }

        public static void SetScanningEnabledForStore(IGlobalExchangeStoreStates2 states, ISubsetTypeManager subsetTypeManager, IExchangeStore store, bool enabled)
        {
            var state = Find(states, store);
            if (state == null)
            {
                state = subsetTypeManager.CreateObject<IExchangeStoreState>();
                state.OwningServer = store.OwningServer;
                state.StoreName = store.StoreName;
                states.StoreStates.Add(state);
            }
            state.ScanningEnabled = enabled;
        }

        private static IExchangeStoreState Find(IGlobalExchangeStoreStates2 states, IExchangeStore store)
        {
            return states.StoreStates.FirstOrDefault(state => string.Equals(state.OwningServer, store.OwningServer, StringComparison.OrdinalIgnoreCase) && string.Equals(state.StoreName, store.StoreName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
