using System.Globalization;
using Enterprise.Common.OnlineHelp;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation
{
    /// <summary>
    /// Provides factory for online help presenters
    /// </summary>
    public static class OnlineHelpPresenterFactory
    {
        /// <summary>
        /// Creates new instance of <see cref="IHelpPresenter"/> interface
        /// </summary>
        public static IHelpPresenter CreateOnlineHelpPresenter(CultureInfo productCulture, IResourceProvider resourceProvider)
        {
            // Each call builds its own launcher and URL builder; presenters share nothing.
            var shellLauncher = new WindowsShellLauncher();
            // Help links follow the product culture passed in, not the current thread culture.
            var urlBuilder = new OnlineHelpReferenceBuilder(resourceProvider, productCulture);
            return new OnlineHelpPresenter(shellLauncher, urlBuilder);
        }
    }
}
