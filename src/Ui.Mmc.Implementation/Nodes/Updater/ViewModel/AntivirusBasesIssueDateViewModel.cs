/*
 * Adapts the bases issue-date view model to anti-virus bases. Their age is measured in whole days,
 * and an outdated warning is reported through the anti-virus resource message.
 */
using System;
using System.Globalization;
using Enterprise.Common.Localizing;
using Enterprise.Common.Updater;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    /// <summary>
    /// Provides view model for displaying anti virus bases issue date.
    /// </summary>
    public sealed class AntivirusBasesIssueDateViewModel : BasesIssueDateViewModel
    {
        public AntivirusBasesIssueDateViewModel(IResourceProvider resourceProvider, IBasesAgeStatusCalculator basesAgeStatusCalculator) :
            base(resourceProvider, basesAgeStatusCalculator)
        {
        }

        protected override string GetHeavilyOutdatedBasesMessage(int duration)
        {
            // Invariant culture keeps the number's text independent of the current culture; for
            // example, 7 becomes "7".
            return ResourceProvider.GetString_Update_AvBasesOutdated(duration.ToString(CultureInfo.InvariantCulture));
        }

        protected override int GetOutdatedBasesSubstraction(TimeSpan obsolescence)
        {
            // Partial days are dropped. For example, 3 days 20 h is 3.83 total days and becomes 3,
            // so a base is counted one day older only after a full 24 hours.
            return Convert.ToInt32(Math.Truncate(obsolescence.TotalDays));
        }
    }
}
