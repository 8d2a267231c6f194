// Stand-in for mmc.exe: the console's start.
using System;
using System.IO;
using System.Reflection;

namespace MmcConsole
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ui.Mmc.Implementation.dll");
            var snapIn = MmcHost.Load(Assembly.LoadFrom(path));
            Console.Write(MmcHost.PrintTree(snapIn));
            MmcHost.Unload(snapIn);
            return 0;
        }
    }
}
