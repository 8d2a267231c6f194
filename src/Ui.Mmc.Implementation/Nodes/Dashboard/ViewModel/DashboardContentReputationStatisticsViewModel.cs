/*
 * Wraps content reputation statistics for the dashboard together with the component's state, and
 * derives from that state whether the component counts as installed.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc.Common.Dashboard.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public class DashboardContentReputationStatisticsViewModel
    {
        private readonly Common.Dashboard.ProductComponentState _state;

        public DashboardContentReputationStatisticsViewModel(Common.Dashboard.ContentReputationStatistics contentReputationStatistics, Common.Dashboard.ProductComponentState state)
        {
            // Only the statistics object is guarded; the state is stored as given.
            AdvancedGuard.CheckValuesNotNull(new { contentReputationStatistics });

            Statistics = contentReputationStatistics;
            _state = state;
        }

        public Common.Dashboard.ContentReputationStatistics Statistics { get; private set; }

        public bool IsInstalled
        {
            // Installed means Enabled, NotConfigured or Disabled; any other ProductComponentState
            // value yields false, so a disabled component still reports as installed.
            get { return _state == Common.Dashboard.ProductComponentState.Enabled || _state == Common.Dashboard.ProductComponentState.NotConfigured || _state == Common.Dashboard.ProductComponentState.Disabled; }
        }
    }
}
