// Stand-in for mmc.exe: loads a snap-in class the way MMC does and prints the scope tree.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.ManagementConsole;

namespace MmcConsole
{
    public static class MmcHost
    {
        public static SnapIn Load(Assembly snapInAssembly)
        {
            var type = snapInAssembly.GetExportedTypes().Single(t => typeof(SnapIn).IsAssignableFrom(t) && !t.IsAbstract);
            var snapIn = (SnapIn)Activator.CreateInstance(type);
            snapIn.Initialize();
            return snapIn;
        }

        public static void Unload(SnapIn snapIn)
        {
            snapIn.Shutdown();
        }

        public static string PrintTree(SnapIn snapIn)
        {
            var text = new StringBuilder();
            PrintNode(text, snapIn.RootNode, 0);
            return text.ToString();
        }

        private static void PrintNode(StringBuilder text, ScopeNode node, int depth)
        {
            text.Append(' ', depth * 2).AppendFormat("{0} [icon {1}]", node.DisplayName, node.ImageIndex);
            if (node.ActionsPaneItems.Count > 0)
            {
                text.Append(" actions: ").Append(string.Join(", ", node.ActionsPaneItems.Select(a => a.DisplayName)));
            }
            text.AppendLine();
            foreach (var child in node.Children)
            {
                PrintNode(text, child, depth + 1);
            }
        }
    }
}
