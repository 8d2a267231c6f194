// Stand-in for the product's shared libraries (Configuration.SecurityForExchange): the default values of the antivirus subsets.
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Enterprise.Configuration.Persistence;

namespace Configuration.SecurityForExchange
{
    public static partial class DefaultSubsets
    {
        private static void RegisterAntivirus(DefaultSubsetProvider defaults)
        {
            defaults.Register<IVsapiScanningSettings2>(subset =>
            {
                subset.Enabled = true;
                subset.StoppingInterval = 6;
            });
            defaults.Register<ITransportAntivirusGeneralSettings>(subset => subset.ProtectionEnabled = true);
            defaults.Register<ITransportAntivirusActionSubjectPrefixSubset2>(subset =>
            {
                subset.Infected.SubjectPrefix = "[Infected]";
                subset.InfectedForExternal.SubjectPrefix = "[Infected]";
            });
            defaults.Register<IVsapiBackgroundScanningLowerAgeLimitSettings>(subset => subset.DayCount = 30);
            defaults.Register<IVsapiBackgroundScanningScheduleSettings>(subset => subset.Type = BackgroundScanningScheduleType.Manually);
            defaults.Register<IOnDemandMailboxScanningSubset>(subset =>
            {
                subset.MessageAgeLimitInDays = 30;
                subset.ScanningTimeLimitInHours = 8;
            });
            defaults.Register<IAntivirusExclusionSettings3>(subset => subset.MaximumDepth = 10);
            defaults.Register<IAntivirusReplacementFileContentSubset>(subset => subset.Content = "The attachment was removed because it contained a threat.");
            defaults.Register<IAttachmentFilteringReplacementFileContentSubset>(subset => subset.Content = "The attachment was removed by the attachment filtering rules.");
        }
    }
}
