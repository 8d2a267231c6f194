// Stand-in for the product's shared libraries (Common.Configuration.BigListStorage): subsets that hold long lists, changed item by item on the server.
using System.Collections.Generic;

namespace Common.Configuration.BigListStorage
{
    public interface IBigListSubset<T>
    {
        IEnumerable<T> Items { get; }
    }

    public interface IBigListSubsetModifier<T>
    {
        void AddItems(IEnumerable<T> items);

        void UpdateItems(IEnumerable<T> items);

        void DeleteItems(IEnumerable<string> itemIds);
    }
}
