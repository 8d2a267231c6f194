// Stand-in for the product's licensing service: it has no licence to give and refuses every key and activation code.
using Enterprise.Eka.Interfaces.Licensing;

namespace SecurityForExchange.Servers
{
    public sealed class LicensingService
    {
        public LicensingStatusInfo2 GetLicensingStatus()
        {
            return new LicensingStatusInfo2 { FunctionalityLevel = FunctionalityLevel.KeyExpired, InvalidityReason = InvalidityReason.FeatureIsNotAvailable };
        }
    }
}
