/*
 * Groups the transport-side pages into one titled container: antivirus, antispam, attachment
 * filtering and bulk-message filtering. All of them are supplied from outside. Every property is
 * fixed at construction, and none raises change notifications. Unlike the other pages, the title
 * is passed in rather than read from resources.
 */
using Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    /// <summary>
    /// Implements ITitleableViewModel so the protection pane can use its Title as a tab header.
    /// </summary>
    public sealed class HubProtectionViewModel : ITitleableViewModel
    {
        public HubProtectionViewModel(TransportAntivirusProtectionViewModel antivirusProtectionViewModel,
                                      AntispamProtectionViewModel antispamProtectionViewModel,
                                      AttachmentFilteringSettingsViewModel attachmentFilteringSettingsViewModel,
                                      BulkMessagesFilteringSettingsViewModel bulkMessagesFilteringSettingsViewModel,
                                      string title)
        {
            AntivirusProtectionViewModel = antivirusProtectionViewModel;
            AntispamProtectionViewModel = antispamProtectionViewModel;
            AttachmentFilteringSettingsViewModel = attachmentFilteringSettingsViewModel;
            BulkMessagesFilteringSettingsViewModel = bulkMessagesFilteringSettingsViewModel;
            Title = title;
        }

        public TransportAntivirusProtectionViewModel AntivirusProtectionViewModel { get; }

        public AntispamProtectionViewModel AntispamProtectionViewModel { get; }

        public BulkMessagesFilteringSettingsViewModel BulkMessagesFilteringSettingsViewModel { get; }

        public AttachmentFilteringSettingsViewModel AttachmentFilteringSettingsViewModel { get; }

        public string Title { get; }
    }
}
