// Stand-in for the product's service on one mail server: its test mail through Exchange Web Services.
using System;
using Common.Emailing;

namespace SecurityForExchange.Servers
{
    public partial class SecurityServer : IExchangeWebServiceTester
    {
        public void TrySendTestEmail(string webServiceAddress, string login, string password, string recipient)
        {
            var exchange = Exchange.Current;
            if (exchange == null)
            {
                throw new InvalidOperationException("No Exchange organization can be reached from " + Name + ".");
            }
            exchange.SendThroughWebServices(webServiceAddress, login, password, recipient);
        }
    }
}
