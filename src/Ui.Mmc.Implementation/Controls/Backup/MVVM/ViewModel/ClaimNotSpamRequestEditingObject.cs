/*
 * Holds the reply-to address, which can be edited, and the message headers, fixed at construction,
 * for a not-spam claim request.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class ClaimNotSpamRequestEditingObject
    {
        public ClaimNotSpamRequestEditingObject(string replyToAddress, string headers)
        {
            ReplyToAddress = replyToAddress;
            Headers = headers;
        }

        public string ReplyToAddress { get; set; }
        public string Headers { get; }
    }
}
