/*
 * Lists the types of configuration subsets that can be exported.
 */
using System;
using System.Collections.ObjectModel;

namespace Ui.Mmc.Implementation.Controls.Configuration {
    public interface IExportSubsetsProvider {
        ReadOnlyCollection<Type> GetExportedSubsets();
    }
}
