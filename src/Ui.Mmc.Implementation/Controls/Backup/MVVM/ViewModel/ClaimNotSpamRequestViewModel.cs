/*
 * Validated view model for the not-spam claim dialog. It edits the sender address through its
 * ClaimNotSpamRequestEditingObject and requires the agreement checkbox to be ticked. Each
 * validator returns an empty string when valid, or a localized message otherwise.
 */
using System;
using System.Linq.Expressions;
using Common.Emailing;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class ClaimNotSpamRequestViewModel : ViewModelBase
    {
        private readonly IResourceProvider _resourceProvider;

        public ClaimNotSpamRequestViewModel(ClaimNotSpamRequestEditingObject editingObject,
                                            IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            EditingObject = editingObject;
            // The agreement text is built once here. Non-blank headers add a localized paragraph
            // built from them; otherwise an empty string is passed in. Because Headers is
            // read-only, the text cannot change later.
            AgreementText = resourceProvider.GetString_Backup_SendNotSpam_Agreement(editingObject.Headers.IsNotBlank() ?
                resourceProvider.GetString_Backup_SendNotSpam_Agreement_AdditionalInfo(editingObject.Headers)
                :
                string.Empty);

            AddValidatedProperty(() => SenderAddress, ValidateSenderAddress);
            AddValidatedProperty(() => IsUserAgreed, ValidateIsUserAgree);
        }

        public string SenderAddress
        {
            // Reads and writes straight through to the editing object, so the caller finds the
            // entered address there.
            get { return EditingObject.ReplyToAddress; }
            set { EditingObject.ReplyToAddress = value; }
        }

        public string AgreementText { get; }

        public bool IsUserAgreed { get; set; }

        public ClaimNotSpamRequestEditingObject EditingObject { get; }

        private string ValidateSenderAddress()
        {
            if (!EmailHelper.IsValidEmailAddress(SenderAddress))
            {
                return _resourceProvider.GetString_Backup_SendNotSpam_SenderAddress_ShouldBeSpecified();
            }
            return String.Empty;
        }

        private string ValidateIsUserAgree()
        {
            if (!IsUserAgreed)
            {
                return _resourceProvider.GetString_Backup_SendNotSpam_UserShouldAgreeWithSending();
            }
            return String.Empty;
        }
    }
}
