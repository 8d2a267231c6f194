// Stand-in for the maker's framework (Enterprise.Eka.Interfaces.Licensing, Enterprise.Common.Licensing): licensing states and helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Helpers.FlaggedEnum;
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
        Rejected,
        Ok = Success
    }

    public sealed class LicenseKeyInfo2
    {
        public bool IsInstalled { get; set; }

        public bool IsTicketInstalled { get; set; }

        public DateTime CreationDate { get; set; }

        public int DaysTillExpirationDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public long LicensesCount { get; set; }
    }

    public sealed class LicensingStatusInfo2
    {
        public LicensingStatusInfo2()
        {
            ActiveKey = new LicenseKeyInfo2();
            AdditionalKey = new LicenseKeyInfo2();
        }

        public FunctionalityLevel FunctionalityLevel { get; set; }

        public InvalidityReason InvalidityReason { get; set; }

        public LicenseKeyInfo2 ActiveKey { get; set; }

        public LicenseKeyInfo2 AdditionalKey { get; set; }

        public DateTime LicenseApplicationDate { get; set; }

        public DateTime LicenseExpirationDate { get; set; }
    }

    public sealed class LicenseOperationResult
    {
        public LicenseOperationResult(LicenseOperationStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public LicenseOperationStatusCode StatusCode { get; private set; }
    }

    public sealed class LicenseObjectToCheck
    {
        private LicenseObjectToCheck(string activationCode, byte[] keyImage)
        {
            ActivationCode = activationCode;
            KeyImage = keyImage;
        }

        public string ActivationCode { get; private set; }

        public byte[] KeyImage { get; private set; }

        public static LicenseObjectToCheck FromActivationCode(string activationCode)
        {
            return new LicenseObjectToCheck(activationCode, null);
        }

        public static LicenseObjectToCheck FromKeyImage(byte[] keyImage)
        {
            return new LicenseObjectToCheck(null, keyImage);
        }
    }

    public sealed class LicenseApplicabilityCheckResult2
    {
        public LicenseApplicabilityCheckResult2(bool isLicenseApplicable, LicenseOperationResult result, LicensingStatusInfo2 licensingStatusInfo)
        {
            IsLicenseApplicable = isLicenseApplicable;
            Result = result;
            LicensingStatusInfo = licensingStatusInfo;
        }

        public bool IsLicenseApplicable { get; private set; }

        public LicenseOperationResult Result { get; private set; }

        public LicensingStatusInfo2 LicensingStatusInfo { get; private set; }
    }
}

namespace Enterprise.Configuration.Subsets.Licensing
{
    using Enterprise.Eka.Interfaces.Licensing;

    public interface IActivationTicketRefreshStatusSubset
    {
        LicenseOperationStatusCode LastStatusCode { get; set; }
    }
}

namespace Enterprise.Common.Licensing
{
    using Enterprise.Eka.Interfaces.Licensing;

    public interface ILicensingProvider
    {
        LicensingStatusInfo2 GetLicensingStatus();

        LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject);

        LicenseOperationResult ApplyActivationCode(string activationCode);

        LicenseOperationResult ApplyKeyFile(byte[] keyImage);

        LicenseOperationResult RemoveActiveKey();

        void RemoveAdditionalKey();

        LicenseOperationResult RefreshTicket();
    }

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
            return EnumExtensions.GetValues<FunctionalityLevel>()
                .ToDictionary(level => level, level => (string)resourceProvider.GetResource("Licensing_FunctionalityLevel_" + level));
        }
    }

    public sealed class LicenseOperationStatusCodeEnumLocalizer
    {
        public IDictionary<LicenseOperationStatusCode, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider)
        {
            var values = new Dictionary<LicenseOperationStatusCode, string>();
            foreach (var name in Enum.GetNames(typeof(LicenseOperationStatusCode)).Where(name => resourceProvider.HasResource("Licensing_OperationStatus_" + name)))
            {
                values[(LicenseOperationStatusCode)Enum.Parse(typeof(LicenseOperationStatusCode), name)] = (string)resourceProvider.GetResource("Licensing_OperationStatus_" + name);
            }
            return values;
        }
    }

    public sealed class InvalidityReasonEnumLocalizer
    {
        public IDictionary<InvalidityReason, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider)
        {
            return EnumExtensions.GetValues<InvalidityReason>()
                .ToDictionary(reason => reason, reason => (string)resourceProvider.GetResource("Licensing_InvalidityReason_" + reason));
        }
    }
}
