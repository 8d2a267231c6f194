/*
 * Criteria for bulk message filtering: all messages, same subject, same attachment, or either one.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel {
    public enum BulkMessagesFilteringEnumLimits
    {
        All,
        WithSameSubject,
        WithSameAttachment,
        WithSameSubjectOrAttachment
    }
}
