/*
 * Checks that starting the console connected to one running server shows the root, the profiles
 * node and that server's subtree, with the expected icons and actions.
 */
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class StartTests
    {
        [Fact]
        public void MmcLoadsTheSnapInAndTheScopeTreeShowsTheRootAndTheConnectedServer()
        {
            using (var console = new RunningConsole())
            {
                console.StartServer("mail1");
                console.Start("mail1");

                Assert.Equal(MmcIcons.Server, console.Node("mail1").ImageIndex);
                // Carriage returns are removed so the printed tree matches regardless of line
                // endings. The two-space indents show depth, and only the update nodes list
                // actions.
                Assert.Equal(
                    "Renvilia Security for Exchange [icon 0]\n  Profiles [icon 17]\n  mail1 [icon 1]\n    Server protection [icon 20]\n    Backup [icon 3]\n    Reports [icon 4]\n    Updates [icon 10]\n      Antivirus bases update [icon 12] actions: Update anti-virus bases now\n      Antispam bases update [icon 11] actions: Update anti-spam bases now\n    Licensing [icon 15]\n    Notifications [icon 2]\n    Settings [icon 14]\n",
                    MmcConsole.MmcHost.PrintTree(console.SnapIn).Replace("\r", ""));
            }
        }
    }
}
