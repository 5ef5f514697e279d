using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace RubiksCube.Tests
{
    public class MenuTests
    {
        [Fact]
        public void UpAndDownMoveTheHighlightWrappingAndSkippingHiddenOptions()
        {
            // The trial menu opens on Start Game, so Up wraps to Quit.
            TheGame game = Driver.ToMenu(false);
            Driver.Press(game, "Keys.Up");
            Assert.Equal("\"Quit\" Gold", Driver.Highlighted());
            Driver.Press(game, "Keys.Up");
            // Keys, the D-pad and the left thumbstick all move the highlight. Two Ups from Quit
            // reach Scores, which can be highlighted though the trial disables it.
            Driver.Press(game, "DPadUp");
            Assert.Equal("\"Scores\" DarkGray", Driver.Highlighted());
            Driver.Press(game, "LeftThumbstickDown");
            Assert.Equal("\"Buy Game\" Gold", Driver.Highlighted());
            // Two Downs from Buy Game wrap past Quit to Start Game, and the trial's hidden Thank
            // You entry is never stopped on.
            Driver.Press(game, "Keys.Down");
            Driver.Press(game, "DPadDown");
            Assert.Equal("\"Start Game\" Gold", Driver.Highlighted());
        }

        [Fact]
        public void SelectingAnOptionThatHoldsAValueCyclesItInPlace()
        {
            TheGame game = Driver.ToMenu(true);
            // The first choice moves Easy to Medium. Enter and then A bring it back to Easy, so
            // the value steps through three values and wraps, and both inputs select.
            Driver.Choose(game, "Difficulty");
            Assert.Equal("\"Difficulty:Medium\" Gold", Driver.Highlighted());
            Driver.Press(game, "Keys.Enter");
            Driver.Press(game, "A");
            Assert.Equal("\"Difficulty:Easy\" Gold", Driver.Highlighted());
            // Each Choose moves down to the named option and selects it once, so each of these
            // steps one value on: Toon to Realistic, Classic to Pastel, Off to On and On to Off.
            // Only the last one stays highlighted.
            Driver.Choose(game, "Render Mode");
            Driver.Choose(game, "Colors");
            Driver.Choose(game, "Expert Mode");
            Driver.Choose(game, "Sound");
            Driver.Choose(game, "Music");
            Assert.Contains("\"Render Mode:Realistic\" White", StandIn.Screen);
            Assert.Contains("\"Colors:Pastel\" White", StandIn.Screen);
            Assert.Contains("\"Expert Mode:On\" White", StandIn.Screen);
            Assert.Contains("\"Sound:Off\" White", StandIn.Screen);
            Assert.Equal("\"Music:Off\" Gold", Driver.Highlighted());
        }

        [Fact]
        public void ATrialGreysWhatNeedsTheFullGameAndOffersToBuyIt()
        {
            TheGame game = Driver.ToMenu(false);
            Assert.Contains("\"Resume Game\" Gray", StandIn.Screen);
            Assert.Contains("\"Colors:Classic\" Gray", StandIn.Screen);
            Assert.Contains("\"Scores\" Gray", StandIn.Screen);
            Assert.Contains("\"Buy Game\" White", StandIn.Screen);
            Assert.DoesNotContain(StandIn.Screen, line => line.StartsWith("\"Thank You"));

            // In a trial, choosing Difficulty leaves it on Easy and choosing Scores opens nothing,
            // so the menu stays with the disabled entry highlighted.
            Driver.Choose(game, "Difficulty");
            Assert.Equal("\"Difficulty:Easy\" DarkGray", Driver.Highlighted());
            Driver.Choose(game, "Scores");
            Assert.Equal("\"Scores\" DarkGray", Driver.Highlighted());
        }

        [Fact]
        public void APaidGameEnablesThemAndHidesBuyGame()
        {
            TheGame game = Driver.ToMenu(true);
            Assert.Contains("\"Difficulty:Easy\" White", StandIn.Screen);
            Assert.Contains("\"Colors:Classic\" White", StandIn.Screen);
            Assert.Contains("\"Scores\" White", StandIn.Screen);
            Assert.Contains("\"Thank You\" White", StandIn.Screen);
            Assert.DoesNotContain(StandIn.Screen, line => line.StartsWith("\"Buy Game"));
        }

        [Fact]
        public void HelpShowsTheControlsUntilAnyButton()
        {
            TheGame game = Driver.ToMenu(false);
            // The controls image takes the menu background's place, and B closes it with the
            // highlight left on Help.
            Driver.Choose(game, "Help");
            Assert.Contains("[Textures\\controlsxbmenu]", StandIn.Screen);
            Assert.DoesNotContain("[Textures\\optionsmenu]", StandIn.Screen);
            Driver.Press(game, "B");
            Assert.Equal("\"Help\" Gold", Driver.Highlighted());
        }

        [Fact]
        public void ScoresShowTheHiScoreTableUntilAnyButton()
        {
            TheGame game = Driver.ToMenu(true);
            Driver.Choose(game, "Scores");
            Assert.Contains("[Textures\\scoresmenu]", StandIn.Screen);
            // The table shows ten numbered rows, each starting with its rank, a full stop and a
            // space.
            for (int row = 1; row <= 10; row++)
            {
                Assert.Contains(StandIn.Screen, line => line.StartsWith("\"" + row + ". "));
            }
            Driver.Press(game, "Keys.Enter");
            Assert.Equal("\"Scores\" Gold", Driver.Highlighted());
        }

        [Fact]
        public void ThankYouGreetsThePlayerUntilAnyButton()
        {
            TheGame game = Driver.ToMenu(true);
            Driver.Choose(game, "Thank You");
            Assert.Contains("[Textures\\thankyou]", StandIn.Screen);
            // With nobody signed in, the greeting names the guest.
            Assert.Contains("\"Guest,\" DarkBlue", StandIn.Screen);
            Driver.Press(game, "A");
            Assert.Equal("\"Thank You\" Gold", Driver.Highlighted());
        }

        [Fact]
        public void BuyGameWithNobodySignedInShowsTheErrorAndStaysATrial()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.Choose(game, "Buy Game");
            Assert.Contains("[Textures\\error]", StandIn.Screen);
            // Closing the error leaves the game in trial mode.
            Driver.Press(game, "A");
            Assert.Equal("\"Buy Game\" Gold", Driver.Highlighted());
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void QuitSavesTheOptionsWhichTheNextStartLoads()
        {
            TheGame game = Driver.ToMenu(false);
            bool exited = false;
            // The handler records that choosing Quit asks the game to exit.
            game.Exiting += delegate { exited = true; };
            Driver.Choose(game, "Expert Mode");
            Driver.Choose(game, "Sound");
            Driver.Choose(game, "Quit");
            Assert.True(exited);
            Assert.True(File.Exists(Driver.SavedFile("options.xml")));

            // The options are reset to their starting values before the restart, so the values
            // checked below can only come from the saved file read during the first tick.
            Driver.FirstOptions();
            Driver.Restart().Tick();
            Assert.Equal(Options.Switch.On, MainOptions.Instance[MainOptions.ExpertModeOption].Value);
            Assert.Equal(Options.Switch.Off, MainOptions.Instance[MainOptions.SoundOption].Value);
        }

        [Fact]
        public void CancelOnTheMainMenuShowsItAgain()
        {
            TheGame game = Driver.ToMenu(false);
            // Neither B nor Escape leaves the menu, even after five more frames.
            Driver.Press(game, "B");
            Driver.Press(game, "Keys.Escape");
            Driver.Run(game, 5);
            Assert.Equal("\"Start Game\" Gold", Driver.Highlighted());
            Assert.IsType<MenuState>(Driver.State(game));
        }

        [Fact]
        public void StartGameLeavesTheMenuForThePlayScreen()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.Choose(game, "Start Game");
            Assert.IsType<PlayState>(Driver.State(game));
            // The timer texture shows that the play screen is being drawn.
            Assert.Contains("[Textures\\timer]", StandIn.Screen);
        }

        [Fact]
        public void ADialogDoesNotActOnThePressThatOpenedIt()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.MoveTo(game, "Help");
            // A is held for two frames, so it is still down in the first frame that the Help
            // dialog is shown. The dialog is still open after the release, so the press that
            // opened it did not also close it.
            StandIn.Hold("A");
            Driver.Run(game, 2);
            StandIn.Hold(string.Empty);
            game.Tick();
            Assert.Contains("[Textures\\controlsxbmenu]", StandIn.Screen);
        }
    }
}
