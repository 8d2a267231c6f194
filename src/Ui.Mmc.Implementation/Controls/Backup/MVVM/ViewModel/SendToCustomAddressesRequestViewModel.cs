/*
 * Validated view model for sending an item to custom addresses; its string properties read and
 * write through to a SendToCustomAddressesRequestEditingObject. Each property is registered with a
 * validator that returns an empty string when valid, or a localized message otherwise.
 */
using System.Linq;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class SendToCustomAddressesRequestViewModel : ViewModelBase
    {
        private readonly IResourceProvider _resourceProvider;
        /// <summary>
        /// Inclusive limits in characters: a 255-character subject passes and a 256-character one
        /// fails; descriptions fail above 5000 characters.
        /// </summary>
        private const int SubjectMaxLength = 255;
        private const int DescriptionMaxLength = 5000;

        public SendToCustomAddressesRequestViewModel(SendToCustomAddressesRequestEditingObject editingObject,
                                                     IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            EditingObject = editingObject;

            AddValidatedProperty(() => ItemDescription, ValidateDescription);
            AddValidatedProperty(() => Subject, ValidateSubject);
            AddValidatedProperty(() => RecipientsAddresses, ValidateRecipientsAddresses);
            AddValidatedProperty(() => IsUserAgreed, ValidateIsUserAgree);
        }

        public string RecipientsAddresses
        {
            get { return EditingObject.RecipientsAddresses; }
            set { EditingObject.RecipientsAddresses = value; }
        }

        public string Subject
        {
            get { return EditingObject.Subject; }
            set { EditingObject.Subject = value; }
        }

        public string ItemDescription
        {
            get { return EditingObject.ItemDescription; }
            set { EditingObject.ItemDescription = value; }
        }

        /// <summary>
        /// Kept only on this view model, not on the editing object, so the agreement does not
        /// travel with the request data.
        /// </summary>
        public bool IsUserAgreed { get; set; }

        public SendToCustomAddressesRequestEditingObject EditingObject { get; }

        private string ValidateSubject()
        {
            if (Subject.Length <= SubjectMaxLength)
            {
                return string.Empty;
            }
            return _resourceProvider.GetString_Backup_SendToCustomAddresses_SubjectTooLong();
        }

        private string ValidateDescription()
        {
            if (ItemDescription.Length <= DescriptionMaxLength)
            {
                return string.Empty;
            }
            return _resourceProvider.GetString_Backup_SendToCustomAddresses_DescriptionTooLong();
        }

        /// <summary>
        /// Blank input is checked before splitting, so an empty field gets the blank message rather
        /// than the invalid one. After splitting, one bad address among several makes the whole
        /// field invalid.
        /// </summary>
        private string ValidateRecipientsAddresses()
        {
            if(RecipientsAddresses.IsNullOrWhiteSpace())
            {
                return _resourceProvider.GetString_Backup_SendToCustomAddresses_RecipientsAreBlank();
            }

            if (!Common.Emailing.EmailHelper.SplitRecipients(RecipientsAddresses).All(Common.Emailing.EmailHelper.IsValidEmailAddress))
            {
                return _resourceProvider.GetString_Backup_SendToCustomAddresses_RecipientsAreInvalid();
            }

            return string.Empty;
        }

        private string ValidateIsUserAgree()
        {
            // Uses the same localized message as the not-spam dialog's agreement check.
            if (!IsUserAgreed)
            {
                return _resourceProvider.GetString_Backup_SendNotSpam_UserShouldAgreeWithSending();
            }
            return string.Empty;
        }
    }
}
