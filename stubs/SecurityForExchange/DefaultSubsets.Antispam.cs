// Stand-in for the product's shared libraries (Configuration.SecurityForExchange): the default values of the antispam subsets, and the rules their values follow.
using System;
using System.Text.RegularExpressions;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Validation;

namespace Configuration.SecurityForExchange
{
    public static partial class DefaultSubsets
    {
        static partial void RegisterAntispam(DefaultSubsetProvider defaults)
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

    public static class SubsetValidators
    {
        private static readonly Regex DnsZone = new Regex(@"^(?=.{1,253}$)([a-z0-9]([a-z0-9-]{0,61}[a-z0-9])?\.)+[a-z]{2,63}\.?$", RegexOptions.IgnoreCase);

        public static SubsetValidator Create()
        {
            return new SubsetValidator()
                .Register<IDnsListItem>("Zone", item => item.Zone != null && DnsZone.IsMatch(item.Zone), "The zone is not a DNS domain name.")
                .Register<IDnsListItem>("Weight", item => item.Weight >= 0 && item.Weight <= 100, "The weight must be from 0 to 100.");
        }
    }
}
