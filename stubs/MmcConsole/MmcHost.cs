// Stand-in for mmc.exe: loads a snap-in class the way MMC does and prints the scope tree.
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

namespace MmcConsole
{
    public static class MmcHost
    {
        public static SnapIn Load(Type snapInType, params string[] connections)
        {
            return Load(snapInType, null, connections);
        }

        public static SnapIn Load(Type snapInType, Func<MessageBoxParameters, DialogResult> messageBoxAnswerer, params string[] connections)
        {
            var snapIn = (SnapIn)Activator.CreateInstance(snapInType);
            snapIn.MessageBoxAnswerer = messageBoxAnswerer;
            snapIn.Initialize();
            snapIn.LoadCustomData(connections);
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
