// Stand-in for the product's shared libraries (Common.Dashboard): verdict counts of a component per day, and the whole of what a server's dashboard shows.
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

    public sealed class ContentReputationStatistics
    {
    }

    public sealed class AntispamStatisticsDetails
    {
        public AntispamStatisticsDetails(ContentReputationStatistics contentReputationStatistics, DatedVerdictStatistics[] datedVerdictStatistics)
        {
            ContentReputationStatistics = contentReputationStatistics;
            DatedVerdictStatistics = datedVerdictStatistics;
        }

        public ContentReputationStatistics ContentReputationStatistics { get; private set; }

        public DatedVerdictStatistics[] DatedVerdictStatistics { get; private set; }
    }

    public sealed class StatisticsDetails
    {
        public StatisticsDetails(DatedVerdictStatistics[] mailboxAntivirusStatistics, DatedVerdictStatistics[] transportAntivirusStatistics, AntispamStatisticsDetails antispamStatisticsDetails)
        {
            MailboxAntivirusStatistics = mailboxAntivirusStatistics;
            TransportAntivirusStatistics = transportAntivirusStatistics;
            AntispamStatisticsDetails = antispamStatisticsDetails;
        }

        public DatedVerdictStatistics[] MailboxAntivirusStatistics { get; private set; }

        public DatedVerdictStatistics[] TransportAntivirusStatistics { get; private set; }

        public AntispamStatisticsDetails AntispamStatisticsDetails { get; private set; }
    }

    public sealed class DashboardData
    {
        public DashboardData(ProductDeploymentDetails deploymentDetails, LicensingDetails baseLicensingDetails, DatabaseUpdateStatus[] databaseUpdateStatuses, StatisticsDetails statisticsDetails, string profileName)
        {
            DeploymentDetails = deploymentDetails;
            BaseLicensingDetails = baseLicensingDetails;
            DatabaseUpdateStatuses = databaseUpdateStatuses;
            StatisticsDetails = statisticsDetails;
            ProfileName = profileName;
        }

        public ProductDeploymentDetails DeploymentDetails { get; private set; }

        public LicensingDetails BaseLicensingDetails { get; private set; }

        public DatabaseUpdateStatus[] DatabaseUpdateStatuses { get; private set; }

        public StatisticsDetails StatisticsDetails { get; private set; }

        public string ProfileName { get; private set; }
    }
}
