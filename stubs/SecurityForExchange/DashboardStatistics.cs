// Stand-in for the product's shared libraries (Common.Dashboard): verdict counts of a component, per day.
using System;

namespace Common.Dashboard
{
    public sealed class VerdictStatistics
    {
        public VerdictStatistics()
        {
        }

        public VerdictStatistics(ulong total, ulong bad, ulong optionalBad, ulong good, ulong @unchecked)
        {
            Total = total;
            Bad = bad;
            OptionalBad = optionalBad;
            Good = good;
            Unchecked = @unchecked;
        }

        public ulong Total { get; private set; }

        public ulong Bad { get; private set; }

        public ulong OptionalBad { get; private set; }

        public ulong Good { get; private set; }

        public ulong Unchecked { get; private set; }

        public ulong Other
        {
            get { return Total - Bad - OptionalBad - Good - Unchecked; }
        }
    }

    public sealed class DatedVerdictStatistics
    {
        public DatedVerdictStatistics()
            : this(DateTime.MinValue, new VerdictStatistics())
        {
        }

        public DatedVerdictStatistics(DateTime date, VerdictStatistics statistics)
        {
            Date = date;
            Statistics = statistics;
        }

        public DateTime Date { get; private set; }

        public VerdictStatistics Statistics { get; private set; }
    }
}
