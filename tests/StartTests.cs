/*
 * Walks startup with false passed to NewGame. The first Tick shows the logo at a 60 Hz refresh
 * rate. After running, the splash appears and is still shown 60 frames later. Only Start leads on
 * to the main menu.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace RubiksCube.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLogoThenTheIntroThenStartLeadsToTheMainMenu()
        {
            TheGame game = Driver.NewGame(false);
            game.Tick();
            Assert.Equal(60, game.GraphicsDevice.PresentationParameters.FullScreenRefreshRateInHz);
            Assert.Contains("[Textures\\logo]", StandIn.Screen);
            Driver.Run(game, 260);
            Assert.Contains("[Textures\\splash]", StandIn.Screen);
            Driver.Run(game, 60);
            Assert.Contains("[Textures\\splash]", StandIn.Screen);

            Driver.Press(game, "Start");

            // The exact draw list: the background, optionsmenu twice, then each item with its
            // color. Start Game is highlighted Gold. Resume Game, Difficulty, Colors and Scores
            // are Gray, as Resume Game is when nothing is saved, and the rest are White.
            Assert.Equal(new string[] {
                "[Textures\\background]", "[Textures\\optionsmenu]", "[Textures\\optionsmenu]",
                "\"Start Game\" Gold", "\"Resume Game\" Gray", "\"Difficulty:Easy\" Gray",
                "\"Render Mode:Toon\" White", "\"Colors:Classic\" Gray", "\"Expert Mode:Off\" White",
                "\"Sound:On\" White", "\"Music:On\" White", "\"Help\" White", "\"Scores\" Gray",
                "\"Buy Game\" White", "\"Quit\" White" }, StandIn.Screen);
        }
    }
}
