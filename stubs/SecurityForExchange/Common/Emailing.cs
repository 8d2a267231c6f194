// Stand-in for the product's shared libraries (Common.Emailing, Common.Logging): e-mail address checks and the backup node's log events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Common.Emailing
{
    public static class EmailHelper
    {
        private static readonly Regex AddressPattern = new Regex(@"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");

        public static bool IsValidEmailAddress(string address)
        {
            return address != null && AddressPattern.IsMatch(address.Trim());
        }

        public static IEnumerable<string> SplitRecipients(string recipients)
        {
            return recipients.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(recipient => recipient.Trim()).Where(recipient => recipient.Length > 0);
        }
    }
}

namespace Common.Logging
{
    public enum BackupNodeEvent
    {
        PageDataFetched
    }
}
