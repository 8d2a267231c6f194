// Stand-in for the maker's framework (Enterprise.Common.Updater): how old anti-virus and anti-spam bases are, and when they count as heavily outdated.
using System;
using Enterprise.Common.Localizing;

namespace Enterprise.Common.Updater
{
    public enum UpdateResultCode
    {
        [LocalizedResource("Update_ResultSucceeded")]
        Succeeded,
        [LocalizedResource("Update_ResultSourceUnavailable")]
        SourceUnavailable
    }

    public enum BasesAgeStatus
    {
        BasesUpToDate,
        BasesHeavilyOutdated,
        BasesAbsent
    }

    public interface IBasesAgeStatusCalculator
    {
        BasesAgeStatus GetBasesAgeStatus(DateTime? basesIssueDateUtc);

        TimeSpan GetDatabaseAge(DateTime? basesIssueDateUtc);
    }

    public static class BasesAgeStatusCalculator
    {
        public static IBasesAgeStatusCalculator CreateAntivirusBasesAgeCalculator(ICurrentTimeProvider currentTimeProvider)
        {
            return new Calculator(currentTimeProvider, TimeSpan.FromDays(7));
        }

        public static IBasesAgeStatusCalculator CreateAntispamBasesAgeCalculator(ICurrentTimeProvider currentTimeProvider)
        {
            return new Calculator(currentTimeProvider, TimeSpan.FromDays(1));
        }

        private sealed class Calculator : IBasesAgeStatusCalculator
        {
            private readonly ICurrentTimeProvider _currentTimeProvider;
            private readonly TimeSpan _obsolescenceThreshold;

            public Calculator(ICurrentTimeProvider currentTimeProvider, TimeSpan obsolescenceThreshold)
            {
                _currentTimeProvider = currentTimeProvider;
                _obsolescenceThreshold = obsolescenceThreshold;
            }

            public BasesAgeStatus GetBasesAgeStatus(DateTime? basesIssueDateUtc)
            {
                if (!basesIssueDateUtc.HasValue)
                {
                    return BasesAgeStatus.BasesAbsent;
                }
                return GetDatabaseAge(basesIssueDateUtc) > _obsolescenceThreshold ? BasesAgeStatus.BasesHeavilyOutdated : BasesAgeStatus.BasesUpToDate;
            }

            public TimeSpan GetDatabaseAge(DateTime? basesIssueDateUtc)
            {
                return basesIssueDateUtc.HasValue ? _currentTimeProvider.GetCurrentUtcTime() - basesIssueDateUtc.Value : TimeSpan.Zero;
            }
        }
    }
}
