/*
 * Lists the three centralization variants a profile can take.
 */
namespace Ui.Mmc.Implementation.Behaviors
{
    public enum ProfileCentralizationVariety
    {
        Centralized,
        NonCentralized,
        CentralizedOnly
    }
}
