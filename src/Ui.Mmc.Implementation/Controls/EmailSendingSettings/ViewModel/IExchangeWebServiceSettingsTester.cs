/*
 * Checks web-service mail settings by trying to send a test email to a recipient.
 */
namespace Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel
{
    public interface IExchangeWebServiceSettingsTester
    {
        void TrySendTestEmail(string webServiceAddress, string login, string password, string recipient);
    }
}
