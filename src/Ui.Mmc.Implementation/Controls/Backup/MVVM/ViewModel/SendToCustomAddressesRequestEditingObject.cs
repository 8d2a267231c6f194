/*
 * Mutable holder for the recipient addresses, subject and item description of a
 * send-to-custom-addresses request; the view model edits and validates these values in place.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class SendToCustomAddressesRequestEditingObject
    {
        public SendToCustomAddressesRequestEditingObject(
            string recipientAddresses,
            string subject,
            string itemDescription)
        {
            RecipientsAddresses = recipientAddresses;
            Subject = subject;
            ItemDescription = itemDescription;
        }

        public string RecipientsAddresses { get; set; }
        public string Subject { get; set; }
        public string ItemDescription { get; set; }
    }
}
