using System.Windows.Controls;
using Enterprise.Logging;
using Enterprise.Common.Logging;
using Enterprise.Ui.Mmc.Presentation.DependencyInjection;

namespace Ui.Mmc.Implementation.Controls {
    public enum ContentPanePresenterEvents
    {
        [EventSeverity(EventSeverity.Debug)]
        PanePresentingSucceeded,
        [EventSeverity(EventSeverity.Warning)]
        PanePresentingFailed
    }
}
