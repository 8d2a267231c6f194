/*
 * Event identifier for a loaded report generation task.
 */
namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel {
    public enum ReportViewModelEvents {
        ReportGenerationTaskLoaded
    }
}
