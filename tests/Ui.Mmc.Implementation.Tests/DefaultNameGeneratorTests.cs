/*
 * Checks that a new name skips taken names regardless of case: with the bare template and numbers
 * 2 and 3 taken, it gets 4.
 */
using Ui.Mmc.Implementation.Dialogs;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class DefaultNameGeneratorTests
    {
        [Fact]
        public void ATakenTemplateGetsTheFirstFreeNumberComparedWithoutCase()
        {
            Assert.Equal("Profile 4", new DefaultNameGenerator("Profile").GetNewName(new[] { "PROFILE", "profile 2", "Profile 3" }));
        }
    }
}
