// Stand-in for the maker's framework (Enterprise.Eka.Interfaces.Licensing, Enterprise.Common.Licensing): licensing states and helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Localizing;

namespace Enterprise.Eka.Interfaces.Licensing
{
    public enum FunctionalityLevel
    {
        KeyExpired,
        Demo,
        AntivirusOnly,
        AntispamOnly,
        Full,
        One = Full
    }

    public enum InvalidityReason
    {
        Valid,
        LicenseWillExpireSoon,
        FeatureIsNotAvailable,
        ActivationTicketDoesNotMatchAdministratorHardware,
        TicketExceptionRejected
    }

    public enum LicenseOperationStatusCode
    {
        Success,
        ServerUnavailable,
        Rejected
    }

    public sealed class LicenseKeyInfo
    {
        public bool IsInstalled { get; set; }

        public int DaysTillExpirationDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public long LicensesCount { get; set; }
    }

    public sealed class LicensingStatusInfo2
    {
        public LicensingStatusInfo2()
        {
            ActiveKey = new LicenseKeyInfo();
            AdditionalKey = new LicenseKeyInfo();
        }

        public FunctionalityLevel FunctionalityLevel { get; set; }

        public InvalidityReason InvalidityReason { get; set; }

        public LicenseKeyInfo ActiveKey { get; set; }

        public LicenseKeyInfo AdditionalKey { get; set; }
    }
}

namespace Enterprise.Common.Licensing
{
    using Enterprise.Eka.Interfaces.Licensing;

    public static class LicensingStatusExtensions
    {
        public static bool IsFullyFunctional(this LicensingStatusInfo2 status)
        {
            return status.FunctionalityLevel == FunctionalityLevel.Full && status.ActiveKey.IsInstalled;
        }
    }

    public static class LicensingHelper
    {
        private const int TicketWarningDays = 7;

        public static DateTime? GetNullableLicenseExpirationDate(LicensingStatusInfo2 status)
        {
            return status.ActiveKey.IsInstalled ? status.ActiveKey.ExpirationDate : null;
        }

        public static bool WillLicenseExpireSoon(LicensingStatusInfo2 status, int days)
        {
            return status.ActiveKey.IsInstalled && status.ActiveKey.DaysTillExpirationDate <= days;
        }

        public static bool WillTicketExpireSoon(int daysTillExpiration)
        {
            return daysTillExpiration > 0 && daysTillExpiration <= TicketWarningDays;
        }
    }

    public static class LicensingLocalizationHelpers
    {
        public static string GetLocalizedTicketUpdateError(IResourceProvider resourceProvider, LicenseOperationStatusCode code)
        {
            return (string)resourceProvider.GetResource("Licensing_TicketUpdateError_" + code);
        }

        public static string GetExpirationDateString(bool hasExpirationDate, DateTime expirationDate, IResourceProvider resourceProvider)
        {
            return hasExpirationDate ? expirationDate.ToShortDateString() : (string)resourceProvider.GetResource("Licensing_NoExpirationDate");
        }
    }

    public sealed class FunctionalityLevelEnumLocalizer
    {
        public IDictionary<FunctionalityLevel, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider)
        {
            return Enum.GetValues(typeof(FunctionalityLevel)).Cast<FunctionalityLevel>()
                .ToDictionary(level => level, level => (string)resourceProvider.GetResource("Licensing_FunctionalityLevel_" + level));
        }
    }

    public sealed class InvalidityReasonEnumLocalizer
    {
        public IDictionary<InvalidityReason, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider)
        {
            return Enum.GetValues(typeof(InvalidityReason)).Cast<InvalidityReason>()
                .ToDictionary(reason => reason, reason => (string)resourceProvider.GetResource("Licensing_InvalidityReason_" + reason));
        }
    }
}
