// Stand-in for the product's licensing service: it has no licence to give and refuses every key and activation code.
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace SecurityForExchange.Servers
{
    public sealed class LicensingService : ILicensingProvider
    {
        public LicensingStatusInfo2 GetLicensingStatus()
        {
            return new LicensingStatusInfo2 { FunctionalityLevel = FunctionalityLevel.KeyExpired, InvalidityReason = InvalidityReason.FeatureIsNotAvailable };
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            return new LicenseApplicabilityCheckResult2(false, Refuse(), GetLicensingStatus());
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return Refuse();
        }

        public LicenseOperationResult ApplyKeyFile(byte[] keyImage)
        {
            return Refuse();
        }

        public LicenseOperationResult RemoveActiveKey()
        {
            return Refuse();
        }

        public void RemoveAdditionalKey()
        {
        }

        public LicenseOperationResult RefreshTicket()
        {
            return Refuse();
        }

        private static LicenseOperationResult Refuse()
        {
            return new LicenseOperationResult(LicenseOperationStatusCode.Rejected);
        }
    }
}
