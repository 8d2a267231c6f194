// Stand-in for the maker's framework (Enterprise.Common.Network): a server name written as an alias of the local machine, replaced by that machine's name.
using System;
using System.Linq;

namespace Enterprise.Common.Network
{
    public static class ServerAliasExtensions
    {
        private static readonly string[] LocalAliases = { ".", "(local)", "localhost" };

        public static string ReplaceLocalServerAliasWith(this string serverName, string fqdn)
        {
            var separator = serverName.IndexOf('\\');
            var host = separator < 0 ? serverName : serverName.Substring(0, separator);
            return LocalAliases.Contains(host, StringComparer.OrdinalIgnoreCase) ? fqdn + serverName.Substring(host.Length) : serverName;
        }
    }
}
