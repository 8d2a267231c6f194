/*
 * Sends a test e-mail through an Exchange web service by handing the send to a remote operation
 * tester, together with localized running, success and failure messages.
 */
using Common.Emailing;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel
{
  public sealed class ExchangeWebServiceSettingsTester : IExchangeWebServiceSettingsTester
  {
    readonly IExchangeWebServiceTester _exchangeWebServiceTester;
    readonly IRemoteOperationTester _remoteOperationTester;
    readonly IResourceProvider _resourceProvider;

    public ExchangeWebServiceSettingsTester(
      IExchangeWebServiceTester exchangeWebServiceTester, IRemoteOperationTester remoteOperationTester, IResourceProvider resourceProvider )
    {
      _exchangeWebServiceTester = exchangeWebServiceTester;
      _remoteOperationTester = remoteOperationTester;
      _resourceProvider = resourceProvider;
    }

    /// <summary>
    /// The send is passed as a delegate, so the remote operation tester decides when it runs and
    /// which message to show; nothing is returned to the caller.
    /// </summary>
    public void TrySendTestEmail( string webServiceAddress, string login, string password, string recipient )
    {
      _remoteOperationTester.TestRemoteOperation(
        () => _exchangeWebServiceTester.TrySendTestEmail( webServiceAddress, login, password, recipient ),
        _resourceProvider.GetString_Emailing_TrySendTestEmailRunning(),
        _resourceProvider.GetString_Emailing_TrySendTestEmailSuccessfully(),
        _resourceProvider.GetString_Emailing_TrySendTestEmailFailed() );
    }
  }
}
