// Stand-in for the maker's framework (Enterprise.Common.Collections, .Extensions): collection helpers and user roles.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Enterprise.Common.Collections
{
    public static class CollectionExtensions
    {
        public static void ReplaceContentWithRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            var newItems = items.ToList();
            collection.Clear();
            foreach (var item in newItems)
            {
                collection.Add(item);
            }
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }

        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Remove(item);
            }
        }

        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items)
        {
            return items.ToList().AsReadOnly();
        }
    }

    public class ShapeShiftedObservableCollection<T> : ObservableCollection<T> where T : IShapeShifter<T>
    {
        public void ReplaceContentWith(T[] items)
        {
            for (var index = 0; index < items.Length; index++)
            {
                if (index < Count)
                {
                    this[index].TakeShape(items[index]);
                }
                else
                {
                    Add(items[index]);
                }
            }
            while (Count > items.Length)
            {
                RemoveAt(Count - 1);
            }
        }
    }
}

namespace Enterprise.Common
{
    public interface IProductUserRoles : IDisposable
    {
        bool IsProductAdministrator { get; }

        bool IsProfileAdministrator { get; }
    }

    public static class ProductUserRolesNavigation
    {
        public static bool IsNavigationAllowed(this IProductUserRoles roles)
        {
            return roles.IsProductAdministrator || roles.IsProfileAdministrator;
        }
    }
}

namespace Enterprise.Common.Extensions
{
    public static class ProductUserRolesExtensions
    {
        public static bool HasUserAccess(this IProductUserRoles roles)
        {
            return roles.IsNavigationAllowed();
        }
    }
}
