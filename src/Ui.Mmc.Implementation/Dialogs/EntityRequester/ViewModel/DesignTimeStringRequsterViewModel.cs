/*
 * Keeps one static sample view model with fixed placeholder texts and a ResourceProviderLoopback.
 */
namespace Ui.Mmc.Implementation.Dialogs.EntityRequester.ViewModel
{
    using Enterprise.Common.Localizing;

    internal static class DesignTimeStringRequsterViewModel
    {
        public static readonly StringRequesterViewModel Value = new StringRequesterViewModel("string description", "DummyHelpTopic", new ResourceProviderLoopback()) { Value = "value" };
    }
}
