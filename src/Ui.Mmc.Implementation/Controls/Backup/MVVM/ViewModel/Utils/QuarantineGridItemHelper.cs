/*
 * Maps one quarantine grid item to the localized label and value rows that the properties dialog's
 * view model receives; the row order here is the order handed over.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils
{
    using System.Collections.Generic;
    using Enterprise.Common.Localizing;

    public static class QuarantineGridItemHelper
    {
        /// <summary>
        /// Builds a new list of eighteen rows on every call, from component and threat through
        /// times, verdict and size. Only the threat and keywords rows pass true as the third
        /// constructor argument, while the rest use the two-argument constructor. Values are taken
        /// from the item as they are, so empty fields still produce a row. Size uses the item's
        /// formatted size rather than a raw number, and a null item throws on the first property
        /// read.
        /// </summary>
        public static List<BackupObjectSinglePropertyViewModel> GetQuarantineItemPropertiesToDisplay(QuarantineGridItemViewModel item, IResourceProvider resourceProvider)
        {
            return new List<BackupObjectSinglePropertyViewModel>
                {
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Component(), item.Source),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Threat(), item.Threat, true),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_ObjectType(), item.Type),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Keywords(), item.Keywords, true),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_From(), item.FromAddress),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_To(), item.ToAddresses),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Cc(), item.CcAddresses),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_ObjectName(), item.ObjectName),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Subject(), item.Subject),
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Path(), item.Path), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_MessageId(), item.MessageId), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_ServerHostName(), item.ServerHostName), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_ClusterName(), item.ClusterName), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_TimeReceived(), item.TimeReceived), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_TimeSent(), item.TimeSent), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_EngineDatabaseCreationTime(), item.EngineDatabaseCreationTime), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Verdict(), item.Verdict), 
                    new BackupObjectSinglePropertyViewModel(resourceProvider.GetString_Backup_Size(), item.FormattedSize)
                };
        }
    }
}
