// Stand-in for the maker's framework (Enterprise.Configuration.Subsets): a subset that holds a list of items and a switch.
using System.Collections.Generic;

namespace Enterprise.Configuration.Subsets
{
    public interface IEntityListSettings<T>
    {
        IList<T> List { get; }

        bool Enabled { get; set; }
    }
}
