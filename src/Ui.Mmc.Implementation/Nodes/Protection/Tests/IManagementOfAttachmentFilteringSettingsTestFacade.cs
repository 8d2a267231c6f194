/*
 * WCF service contract with one operation that drives an attachment-filtering settings change
 * through the UI.
 */
using System.ServiceModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.Tests {
    [ServiceContract]
    public interface IManagementOfAttachmentFilteringSettingsTestFacade
    {
        [OperationContract]
        void TestChangeAttachmentFilteringSettingsThroughUi();
    }
}
