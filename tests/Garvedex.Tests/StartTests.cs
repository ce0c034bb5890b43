/*
 * Checks that a new Game starts in the main menu and that the console open and close commands run
 * and print nothing.
 */
using Xunit;

namespace Garvedex.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsInTheMainMenuAndRunsConsoleCommands()
        {
            using var game = new Game();

            Assert.True(Core.Application.App.State.InMainMenu);
            Assert.Equal("", game.Run("console.Open"));
            Assert.Equal("", game.Run("console.Close"));
        }
    }
}
