// Stand-in for the product's shared libraries (Configuration.SecurityForExchange): the default values of the antispam subsets.
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Enterprise.Configuration.Persistence;

namespace Configuration.SecurityForExchange
{
    public static partial class DefaultSubsets
    {
        private static void RegisterAntispam(DefaultSubsetProvider defaults)
        {
            defaults.Register<IAntispamGeneralSettings>(subset =>
            {
                subset.ProtectionEnabled = true;
                subset.Severity = FiltrationSeverity.Low;
            });
            defaults.Register<IAntispamAdvancedSettings2>(subset =>
            {
                subset.UseDns = true;
                subset.DnsTimeout = 10;
                subset.CloudTimeout = 10;
            });
            defaults.Register<IAntispamPerformanceSettings3>(subset =>
            {
                subset.TimeoutInSeconds = 60;
                subset.MessageMaximumSizeInKb = 1536;
            });
            defaults.Register<IAntiphishingSettings2>(subset =>
            {
                subset.UseStandardChecker = true;
                subset.PhishingAction.Action = AntispamFilterAction.Skip;
                subset.PhishingAction.AddSubjectPrefix = true;
                subset.PhishingAction.SubjectPrefix = "[!!Phishing]";
            });
            defaults.Register<IAntispamActionSettings2>(subset =>
            {
                subset.Spam.AddSubjectPrefix = true;
                subset.Spam.SubjectPrefix = "[!!SPAM]";
                subset.ProbableSpam.AddSubjectPrefix = true;
                subset.ProbableSpam.SubjectPrefix = "[?? Probable Spam]";
                subset.Blacklisted.SubjectPrefix = "[!!Blacklisted]";
                subset.Formal.SubjectPrefix = "[!!Formal]";
                subset.MassMail.SubjectPrefix = "[!!Mass Mail]";
            });
        }
    }
}
