// Stand-in for mmc.exe: the console's start.
using System;
using System.Configuration;
using Configuration.SecurityForExchange;
using Enterprise.Configuration.Persistence;
using SecurityForExchange.Servers;

namespace MmcConsole
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var snapInType = Type.GetType(ConfigurationManager.AppSettings["SnapIn"], true);
            var server = ConfigurationManager.AppSettings["Server"];
            server = string.IsNullOrEmpty(server) ? Environment.MachineName : server;
            ActiveDirectory.Current = new Domain(Environment.UserName);
            ActiveDirectory.Current.ProductAdministrators.Add(Environment.UserName);
            Network.Start(new SecurityServer(server, DefaultSubsets.Create(new SubsetObjectCreator()), SecurityServer.AllComponents));
            var snapIn = MmcHost.Load(snapInType, server);
            Console.Write(MmcHost.PrintTree(snapIn));
            MmcHost.Unload(snapIn);
            return 0;
        }
    }
}
