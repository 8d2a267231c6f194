/*
 * Holds the sub view models of an updates pane and decides once, at construction, which update
 * settings sections are visible from the available feature list.
 */
using System.Linq;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.ViewModel.Features;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public sealed class UpdatesPaneViewModel
    {
        /// <summary>
        /// Both flags are computed only here, so later changes to the component list do not change
        /// them; a null features argument throws here.
        /// </summary>
        public UpdatesPaneViewModel(FeaturesViewModel features)
        {
            AntivirusUpdateSettingsVisible = features.ComponentsAvailable.Contains("Antivirus");
            AntispamUpdateSettingsVisible = features.ComponentsAvailable.Contains("Antispam");
        }

        public bool AntivirusUpdateSettingsVisible { get; private set; }
        public bool AntispamUpdateSettingsVisible { get; private set; }
        /// <summary>
        /// These four sub view models are not set by the constructor and stay null until whoever
        /// builds the pane assigns them.
        /// </summary>
        public AntispamUpdaterViewModel AntispamUpdates { get; set; }
        public AntivirusUpdaterViewModel AntivirusUpdates { get; set; }
        public BasesDistributionViewModel BasesDistributionViewModel { get; set; }
        public ProfileCentralizationViewModel ProfileCentralization { get; set; }
    }
}
