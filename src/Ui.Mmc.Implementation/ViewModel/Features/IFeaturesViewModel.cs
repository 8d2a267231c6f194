/*
 * Tells whether a named feature is deployed and signals when the model changes.
 */
using System;

namespace Ui.Mmc.Implementation.ViewModel.Features {
    public interface IFeaturesViewModel {
        bool IsFeatureDeployed(string featureName);
        event Action ModelChanged;
    }
}
