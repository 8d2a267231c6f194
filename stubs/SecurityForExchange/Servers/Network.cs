// Stand-in for the network of servers that run the product's service: the servers this machine can reach, by name or, as DNS resolves a host of the domain, by FQDN.
using System;
using System.Collections.Generic;

namespace SecurityForExchange.Servers
{
    public static class Network
    {
        private static readonly Dictionary<string, SecurityServer> Servers = new Dictionary<string, SecurityServer>(StringComparer.OrdinalIgnoreCase);

        public static void Start(SecurityServer server)
        {
            lock (Servers)
            {
                Servers[server.Name] = server;
            }
            if (ActiveDirectory.Current != null)
            {
                ActiveDirectory.Current.Register(server);
            }
        }

        public static void Stop(string name)
        {
            lock (Servers)
            {
                Servers.Remove(name);
            }
        }

        public static SecurityServer Find(string name)
        {
            var domainSuffix = ActiveDirectory.Current == null ? null : "." + ActiveDirectory.Current.DnsName;
            lock (Servers)
            {
                SecurityServer server;
                return Servers.TryGetValue(domainSuffix != null && name.EndsWith(domainSuffix, StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - domainSuffix.Length) : name, out server) ? server : null;
            }
        }
    }
}
