using MmcConsole;
using Ui.Mmc.Implementation;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class StartTests
    {
        [Fact]
        public void MmcLoadsTheSnapInAndTheScopeTreeShowsTheRootNode()
        {
            var snapIn = MmcHost.Load(typeof(SecurityForExchangeSnapIn).Assembly);

            Assert.Equal(MmcIcons.Logotype, snapIn.RootNode.ImageIndex);
            Assert.StartsWith(snapIn.RootNode.DisplayName + " [icon 0]", MmcHost.PrintTree(snapIn));
        }
    }
}
