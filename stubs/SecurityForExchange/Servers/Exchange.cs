// Stand-in for the Exchange organization: its Web Services address, the accounts that may send mail through it, and the mail sent.
using System;
using System.Collections.Generic;
using System.Security.Authentication;

namespace SecurityForExchange.Servers
{
    public static class Exchange
    {
        public static ExchangeOrganization Current { get; set; }
    }

    public sealed class SentMail
    {
        public SentMail(string sender, string recipient)
        {
            Sender = sender;
            Recipient = recipient;
        }

        public string Sender { get; private set; }

        public string Recipient { get; private set; }
    }

    public sealed class ExchangeOrganization
    {
        public ExchangeOrganization(string webServiceAddress)
        {
            WebServiceAddress = webServiceAddress;
            Accounts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            SentMails = new List<SentMail>();
        }

        public string WebServiceAddress { get; private set; }

        public Dictionary<string, string> Accounts { get; private set; }

        public List<SentMail> SentMails { get; private set; }

        public void SendThroughWebServices(string webServiceAddress, string login, string password, string recipient)
        {
            if (!string.Equals(webServiceAddress, WebServiceAddress, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("There is no Exchange Web Services endpoint at " + webServiceAddress + ".");
            }
            string knownPassword;
            if (login == null || !Accounts.TryGetValue(login, out knownPassword) || knownPassword != password)
            {
                throw new AuthenticationException("Exchange Web Services refused the credentials of " + login + ".");
            }
            lock (SentMails)
            {
                // The message is only recorded here as its sender and recipient, with no subject
                // or body, whereas real Exchange Web Services would deliver the mail to the
                // recipient.
                SentMails.Add(new SentMail(login, recipient));
            }
        }
    }
}
