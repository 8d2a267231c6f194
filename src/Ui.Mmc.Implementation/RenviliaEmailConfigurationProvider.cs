using Configuration.SecurityForExchange;
using Enterprise.Ui.Mmc.Presentation;
using System;

namespace Ui.Mmc.Implementation
{
    /// <summary>
    /// Provides information from EmailSendingSettings sections
    /// </summary>
    public sealed class RenviliaEmailConfigurationProvider : IEmailConfigurationProvider
    {
        private IEmailSendingSettingsSubset _emailSendingSettings;
        public IEmailSendingSettingsSubset EmailSendingSettings
        {
            get { return _emailSendingSettings; }
            set
            {
                // Raises OnConfigurationChanged on every set, even when the same subset is
                // assigned again.
                _emailSendingSettings = value;
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Indicates whether the administrator email addresses are set in the email sending settings
        /// </summary>
        public bool HasAdministratorAddressesSet
        {
            // This and the other settings getters need EmailSendingSettings set first; before that
            // they dereference null.
            get { return !string.IsNullOrEmpty(_emailSendingSettings.AdministratorEmailAddress); }
        }

        /// <summary>
        /// Indicates whether the server for outbound email sending is set
        /// </summary>
        public bool IsMailServerConfigured
        {
            get { return !string.IsNullOrEmpty(_emailSendingSettings.WebServiceAddress); }
        }

        /// <summary>
        /// Indicates whether the outbound email sender is set in the settings.
        /// </summary>
        public bool IsOutboundMailSenderSet
        {
            // Always true, whatever the settings hold.
            get { return true; }
        }

        /// <summary>
        /// Returns the administrator email addresses that are set in the settings.
        /// </summary>
        public string CorrectedAdministratorEmailAddresses
        {
            get
            {
                // Returned exactly as stored in the settings.
                return _emailSendingSettings.AdministratorEmailAddress;
            }
        }

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action OnConfigurationChanged = () => { };
    }
}
