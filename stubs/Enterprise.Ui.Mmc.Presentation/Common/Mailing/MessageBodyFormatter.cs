// Stand-in for the maker's framework (Enterprise.Common.Mailing): message bodies as the text box shows them.
using System.Text.RegularExpressions;

namespace Enterprise.Common.Mailing
{
    public static class MessageBodyFormatter
    {
        public static string Denormalize(string body)
        {
            return Regex.Replace(body ?? string.Empty, "\r\n|\r|\n", "\r\n");
        }
    }
}
