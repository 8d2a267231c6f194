// Stand-in for the maker's framework (Enterprise.Common): the current time as seen in another time zone.
using System;

namespace Enterprise.Common
{
    public sealed class ChangingTimeZoneCurrentTimeProviderDecorator : ICurrentTimeProvider
    {
        private readonly ICurrentTimeProvider _timeProvider;
        private readonly TimeZoneInfo _timeZone;

        public ChangingTimeZoneCurrentTimeProviderDecorator(ICurrentTimeProvider timeProvider, TimeZoneInfo timeZone)
        {
            _timeProvider = timeProvider;
            _timeZone = timeZone;
        }

        public DateTime GetCurrentUtcTime()
        {
            return _timeProvider.GetCurrentUtcTime();
        }

        public DateTime GetCurrentLocalTime()
        {
            return ToLocalTime(GetCurrentUtcTime());
        }

        public DateTime ToLocalTime(DateTime utcTime)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc), _timeZone);
        }

        public TimeSpan GetUtcOffset()
        {
            return _timeZone.GetUtcOffset(GetCurrentUtcTime());
        }
    }
}
