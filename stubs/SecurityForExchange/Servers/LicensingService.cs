// Stand-in for the product's licensing service: it has no licence to give and refuses every key, activation code and ticket refresh, keeping the last refresh's refusal on its server.
using Enterprise.Common.Licensing;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace SecurityForExchange.Servers
{
    public sealed class LicensingService : ILicensingProvider
    {
        private readonly SecurityServer _server;

        public LicensingService(SecurityServer server)
        {
            _server = server;
        }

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
            var result = Refuse();
            var status = _server.GetSubset<IActivationTicketRefreshStatusSubset>();
            status.LastStatusCode = result.StatusCode;
            _server.SetSubset(status);
            return result;
        }

        private static LicenseOperationResult Refuse()
        {
            return new LicenseOperationResult(LicenseOperationStatusCode.Rejected);
        }
    }
}
