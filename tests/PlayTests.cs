/*
 * Tests for play, run through a whole TheGame. Driver helpers reach the menu, choose items by
 * label, press named buttons and keys, read HUD panels and read private fields by name.
 * StandIn.Screen holds the drawn lines, each a quoted text and its color. StandIn.Played holds the
 * played cues. The tests cover scrambling at start, how input maps to turns and camera moves, the
 * in-game menu, solving into the scores screen, saving and resuming, and the intro cube. Tests
 * that expect saves and awards pass true to ToMenu, and the test that expects no save passes
 * false.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace RubiksCube.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Joins every side's sticker grid, in stickerSides order, into one space-separated string
        /// of colors, so two cube states can be compared as strings.
        /// </summary>
        private static string Colors(RubiksCube cube)
        {
            return string.Join(" ", cube.stickerSides.Values.SelectMany(side => side.stickers)
                .SelectMany(column => column).Select(sticker => sticker.color.ToString()));
        }

        [Fact]
        public void StartGameScramblesTheCubeThenStartsTheClock()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.Choose(game, "Start Game");
            // Right after Start Game the HUD reads zero time, zero moves, the Front camera and
            // Easy, all drawn in Black.
            Assert.Equal("\"Time 00:00:00:00\" Black", Driver.Panel("Time"));
            Assert.Equal("\"Moves 0000\" Black", Driver.Panel("Moves"));
            Assert.Equal("\"Camera Front\" Black", Driver.Panel("Camera"));
            Assert.Equal("\"Difficulty Easy\" Black", Driver.Panel("Difficulty"));
            int turns = 0;
            // currentRotation heads a list linked through next. Its length must equal Easy's
            // numeric value, so the scramble queues exactly that many turns.
            for (Rotation turn = Driver.Field<Rotation>(Driver.State(game), "currentRotation"); turn != null; turn = turn.next)
            {
                turns++;
            }
            Assert.Equal((int)MainOptions.Difficulty.Easy, turns);

            // Running frames, sleeping 30 ms and ticking once must move Time off zero, so the
            // clock is running after the scramble.
            Driver.Run(game, 10);
            Thread.Sleep(30);
            game.Tick();
            Assert.NotEqual("\"Time 00:00:00:00\" Black", Driver.Panel("Time"));

            // Each of the 600 restarts must leave at least one side non-uniform, so no scramble
            // may end on a solved cube.
            for (int i = 0; i < 600; i++)
            {
                Driver.Press(game, "Start");
                Driver.Choose(game, "Exit to Main");
                Driver.Choose(game, "Start Game");
                Driver.Run(game, 20);
                RubiksCube cube = Driver.Field<RubiksCube>(Driver.State(game), "rubiksCube");
                Assert.False(cube.stickerSides.Values.All(side => side.IsUniform), "started solved");
            }
        }

        [Fact]
        public void TheSticksTriggersDPadAndKeysTurnFlipOrbitAndZoom()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.ToPlay(game);
            IGameState play = Driver.State(game);
            // The record is cleared so the assertion below sees only what the trigger press plays.
            StandIn.Played.Clear();
            Driver.Press(game, "RightTrigger");
            Assert.Contains("(sound) select", StandIn.Played);
            // These three inputs count as two moves in all and leave an Up rotation current.
            // DPadLeft and W afterwards add no moves.
            Driver.Press(game, "RightThumbstickRight");
            Driver.Press(game, "Keys.D3");
            Driver.Press(game, "Keys.Up");
            Assert.Equal("\"Moves 0002\" Black", Driver.Panel("Moves"));
            Assert.Equal(Rotation.Type.Up, Driver.Field<Rotation>(play, "currentRotation").type);
            Driver.Press(game, "DPadLeft");
            Driver.Press(game, "Keys.W");
            Assert.Equal("\"Moves 0002\" Black", Driver.Panel("Moves"));

            // Orbiting, with the left stick or with LeftShift plus Left, steps the Camera panel
            // from Front to Left, then Back, then Right.
            Driver.Press(game, "LeftThumbstickLeft 23");
            Assert.Equal("\"Camera Left\" Black", Driver.Panel("Camera"));
            Driver.Press(game, "Keys.LeftShift Keys.Left 45");
            Assert.Equal("\"Camera Back\" Black", Driver.Panel("Camera"));
            Driver.Press(game, "LeftThumbstickLeft 45");
            Assert.Equal("\"Camera Right\" Black", Driver.Panel("Camera"));
            // With the camera on Right, pushing the right stick up gives a ZDown rotation, so the
            // axis of a turn follows the view. It is the third counted move.
            Driver.Press(game, "RightThumbstickUp");
            Assert.Equal(Rotation.Type.ZDown, Driver.Field<Rotation>(play, "currentRotation").type);
            Assert.Equal("\"Moves 0003\" Black", Driver.Panel("Moves"));

            Camera camera = Driver.Field<Camera>(play, "camera");
            // Long presses leave Distance exactly at CameraMaxZoom and then at CameraMinZoom, so
            // zoom stops at both limits.
            Driver.Press(game, "RightShoulder 60");
            Assert.Equal(Constants.CameraMaxZoom, camera.Distance);
            Driver.Press(game, "Keys.OemMinus 150");
            Assert.Equal(Constants.CameraMinZoom, camera.Distance);
        }

        [Fact]
        public void TheInGameMenuPausesTheClockAndLeadsBackToTheMainMenu()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.ToPlay(game);
            // Start opens the game menu. Time read before and after a 30 ms sleep and a Tick is
            // unchanged, so the clock is paused.
            Driver.Press(game, "Start");
            Assert.Contains("[Textures\\gamemenu]", StandIn.Screen);
            string time = Driver.Panel("Time");
            Thread.Sleep(30);
            game.Tick();
            Assert.Equal(time, Driver.Panel("Time"));

            // B closes the menu. Escape also opens it, and Resume closes it.
            Driver.Press(game, "B");
            Assert.DoesNotContain("[Textures\\gamemenu]", StandIn.Screen);
            Driver.Press(game, "Keys.Escape");
            Driver.Choose(game, "Resume");
            Assert.DoesNotContain("[Textures\\gamemenu]", StandIn.Screen);

            Driver.Press(game, "B");
            // Help shows the controls screen, and A returns to the game menu.
            Driver.Choose(game, "Help");
            Assert.Contains("[Textures\\controlsxbmenu]", StandIn.Screen);
            Driver.Press(game, "A");
            Assert.Contains("[Textures\\gamemenu]", StandIn.Screen);
            // Choosing Sound and then Music turns both Off. The highlight stays on Music, drawn
            // Gold, while the others are White.
            Driver.Choose(game, "Sound");
            Driver.Choose(game, "Music");
            Assert.Contains("\"Sound:Off\" White", StandIn.Screen);
            Assert.Equal("\"Music:Off\" Gold", Driver.Highlighted());

            // Exit to Main makes MenuState current, and the main menu still shows Sound Off, so
            // the setting is shared.
            Driver.Choose(game, "Exit to Main");
            Assert.IsType<MenuState>(Driver.State(game));
            Assert.Contains("\"Sound:Off\" White", StandIn.Screen);
        }

        [Fact]
        public void SolvingEndsWithTheScoresAndAPaidCopyEarnsItsAwards()
        {
            // Builds a cube one Left turn away from solved and saves it as Hard, with 1 s and 1
            // move. Loading it makes Resume Game start from that cube.
            TheGame game = Driver.ToMenu(true);
            RubiksCube cube = new RubiksCube(game.Content);
            new Rotation(Rotation.Type.Left, 0).Apply(cube);
            GameSave save = new GameSave(TimeSpan.FromSeconds(1).Ticks, 1, MainOptions.Difficulty.Hard, cube);
            StorageProxy.SaveGame(BaseState.PlayerTagName, ref save);
            StorageProxy.LoadGame(BaseState.PlayerTagName);
            Driver.Choose(game, "Resume Game");
            StandIn.Played.Clear();

            // The single right-stick turn solves the cube, and the end cue plays.
            Driver.Press(game, "RightThumbstickRight");
            Assert.Contains("(sound) end", StandIn.Played);
            // After the run the scores screen is up, music has stopped and no song was started.
            Driver.Run(game, 360);
            Assert.Contains("[Textures\\scoresmenu]", StandIn.Screen);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.DoesNotContain(StandIn.Played, line => line.StartsWith("(music)"));
            // Ticks until a row starting "1. " is drawn, giving up after two seconds. The row
            // shows 0002 moves (the saved 1 plus the solving turn) and Hard.
            DateTime blink = DateTime.Now.AddSeconds(2);
            while (!StandIn.Screen.Any(line => line.StartsWith("\"1. ")) && DateTime.Now < blink)
            {
                game.Tick();
            }
            Assert.Contains(StandIn.Screen, line => line.StartsWith("\"1. ") && line.Contains("0002") && line.Contains("Hard"));

            // Solving Hard this fast grants every award, and both awards.xml and score.xml are
            // written.
            Assert.True(Awards.Instance.awards.All(award => award.Awarded));
            Assert.True(File.Exists(Driver.SavedFile("awards.xml")));
            Assert.True(File.Exists(Driver.SavedFile("score.xml")));
            Driver.Press(game, "A");
            Assert.IsType<MenuState>(Driver.State(game));
        }

        [Fact]
        public void LeavingAnUnsolvedGameSavesItAndResumeGameRestoresIt()
        {
            TheGame game = Driver.ToMenu(true);
            // Choosing Difficulty once moves it from Easy to Medium, as the resumed panel later
            // shows.
            Driver.Choose(game, "Difficulty");
            Driver.ToPlay(game);
            Driver.Press(game, "RightThumbstickLeft");
            Thread.Sleep(30);
            // Colors are captured after one turn. Exit to Main must then write gamesave.xml.
            string colors = Colors(Driver.Field<RubiksCube>(Driver.State(game), "rubiksCube"));
            Driver.Press(game, "Start");
            Driver.Choose(game, "Exit to Main");
            Assert.True(File.Exists(Driver.SavedFile("gamesave.xml")));

            // After a restart, the menu offers Resume Game in White. Resuming restores 1 move,
            // Medium, a nonzero time and the same stickers, even though Difficulty was changed
            // again before resuming.
            game = Driver.Restart();
            Driver.Run(game, 260);
            Driver.Press(game, "Start");
            Driver.Choose(game, "Difficulty");
            Assert.Contains("\"Resume Game\" White", StandIn.Screen);
            Driver.Choose(game, "Resume Game");
            Assert.Equal("\"Moves 0001\" Black", Driver.Panel("Moves"));
            Assert.Equal("\"Difficulty Medium\" Black", Driver.Panel("Difficulty"));
            Assert.NotEqual("\"Time 00:00:00:00\" Black", Driver.Panel("Time"));
            Assert.Equal(colors, Colors(Driver.Field<RubiksCube>(Driver.State(game), "rubiksCube")));
        }

        [Fact]
        public void ATrialSavesNoGame()
        {
            TheGame game = Driver.ToMenu(false);
            Driver.ToPlay(game);
            Thread.Sleep(30);
            Driver.Press(game, "Start");
            Driver.Choose(game, "Exit to Main");
            // No gamesave file exists anywhere under SavedGames, and Resume Game is drawn Gray.
            Assert.Empty(Directory.GetFiles("SavedGames", "*gamesave*", SearchOption.AllDirectories));
            Assert.Contains("\"Resume Game\" Gray", StandIn.Screen);
        }

        [Fact]
        public void TheIntroCubeTurnsByItself()
        {
            TheGame game = Driver.NewGame(false);
            // With Expert Mode On, the game is still in IntroState after the run, and at least one
            // piece has a nonzero rotation.
            MainOptions.Instance[MainOptions.ExpertModeOption].Value = Options.Switch.On;
            Driver.Run(game, 255);
            IntroState intro = Assert.IsType<IntroState>(Driver.State(game));
            RubiksCube cube = Driver.Field<RubiksCube>(intro, "rubiksCube");
            Assert.Contains(cube.cubes.Cast<Cube>(), piece => !piece.rotation.Equals(Vector3.Zero));
        }
    }
}
