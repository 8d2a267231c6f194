/*
 * Container page for the mailbox antivirus settings, holding four child view models and a title.
 * The title starts as the mailbox pane string. It switches to the DAG pane string when a
 * clustering-mode subset with IsDagGroupMember set is assigned, and reverts if that flag is false.
 * Title changes raise property notifications so a bound tab header can update.
 */
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Configuration.SecurityForExchange.Antivirus;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public sealed class MailboxAntivirusProtectionViewModel : ViewModelBase, ITitleableViewModel
    {
        private string _title;
        /// <summary>
        /// Kept so the title can be looked up again whenever MailboxClusteringMode is assigned
        /// after construction.
        /// </summary>
        private readonly IResourceProvider _resourceProvider;
        public MailboxAntivirusProtectionViewModel(
            MailboxAntivirusProtectionCommonSettingsViewModel mailboxAntivirusProtectionCommonSettingsViewModel,
            StoragesForBackgroundScanningSelectionViewModel storagesForBackgroundScanningSelectionViewModel,
            MailboxBackgroundScanningViewModel mailboxBackgroundScanningViewModel, 
            MailboxOnDemandScanningViewModel mailboxOnDemandScanningViewModel,
            IResourceProvider resourceProvider)
        {
            StoragesForBackgroundScanningSelectionViewModel = storagesForBackgroundScanningSelectionViewModel;
            MailboxAntivirusProtectionCommonSettingsViewModel = mailboxAntivirusProtectionCommonSettingsViewModel;
            MailboxBackgroundScanningViewModel = mailboxBackgroundScanningViewModel;
            MailboxOnDemandScanningViewModel = mailboxOnDemandScanningViewModel;
            _resourceProvider = resourceProvider;
            // Goes through the private Title setter, so the initial value is stored like any later
            // change.
            Title = ResourcesStringsResourceProviderHelper.GetString_Protection_MailboxAntivirusPane(
                resourceProvider);
        }

        public MailboxBackgroundScanningViewModel MailboxBackgroundScanningViewModel { get; }
        public MailboxOnDemandScanningViewModel MailboxOnDemandScanningViewModel { get; set; }
        public StoragesForBackgroundScanningSelectionViewModel StoragesForBackgroundScanningSelectionViewModel { get; }
        public MailboxAntivirusProtectionCommonSettingsViewModel MailboxAntivirusProtectionCommonSettingsViewModel { get; }
        /// <summary>
        /// Write-only: the getter throws. The assigned value must be non-null, since its
        /// IsDagGroupMember is read at once to choose between the DAG and mailbox pane titles.
        /// </summary>
        public IMailboxClusteringModeSubset MailboxClusteringMode
        {
            get { throw new System.NotSupportedException(); }
            set => Title = value.IsDagGroupMember
                    ? ResourcesStringsResourceProviderHelper.GetString_Protection_DagAntivirusPane(_resourceProvider)
                    : ResourcesStringsResourceProviderHelper.GetString_Protection_MailboxAntivirusPane(_resourceProvider);
        }

        public string Title
        {
            get => _title;
            private set
            {
                // An unchanged title, such as the same clustering mode assigned twice, raises no
                // notification.
                if (value == _title)
                    return;
                _title = value;
                InvokePropertyChanged(() => Title);
            }
        }
    }
}
