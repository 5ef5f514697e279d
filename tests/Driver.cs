using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RubiksCube.Tests
{
    /// <summary>
    /// Plays the game frame by frame through the stand-in, as a player would. The game keeps its
    /// state in statics, so each new game first puts them back as a fresh start finds them.
    /// </summary>
    internal static class Driver
    {
        static Driver()
        {
            DirectoryInfo folder = Directory.CreateTempSubdirectory("RubiksCube.Tests-");
            Directory.SetCurrentDirectory(folder.FullName);
            AppDomain.CurrentDomain.ProcessExit += delegate { folder.Delete(true); };
        }

        /// <summary>
        /// A game as a new player starts it: no saves, the first options, unpaid unless paid.
        /// </summary>
        public static TheGame NewGame(bool paid)
        {
            if (Directory.Exists("SavedGames"))
            {
                Directory.Delete("SavedGames", true);
            }
            Guide.SimulateTrialMode = !paid;
            FirstOptions();
            return Restart();
        }

        /// <summary>
        /// Puts the options back to the values that the program starts with.
        /// </summary>
        public static void FirstOptions()
        {
            new Config()
            {
                Difficulty = MainOptions.Difficulty.Easy,
                RenderMode = MainOptions.Render.Toon,
                Colors = MainOptions.Preset.Classic,
                ExpertMode = Options.Switch.Off,
                Sound = Options.Switch.On,
                Music = Options.Switch.On
            };
        }

        /// <summary>
        /// A game started again, as the next run of the program: saves and options stay.
        /// </summary>
        public static TheGame Restart()
        {
            BaseState.playerDetected = false;
            ((List<SoundProxy.IMediaListener>)typeof(SoundProxy)
                .GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            MediaPlayer.Stop();
            StandIn.Hold(string.Empty);
            StandIn.Played.Clear();
            return new TheGame();
        }

        /// <summary>
        /// Through the logo and the intro to the main menu.
        /// </summary>
        public static TheGame ToMenu(bool paid)
        {
            TheGame game = NewGame(paid);
            Run(game, 260);
            Press(game, "Start");
            return game;
        }

        /// <summary>
        /// From the main menu to the play screen, the scramble done. The test chain takes the
        /// random scramble's place before its first turn, so no test's turns can solve the cube.
        /// </summary>
        public static void ToPlay(TheGame game)
        {
            MoveTo(game, MainOptions.StartOption);
            Run(game, StandIn.Hold("A"));
            typeof(PlayState).GetField("currentRotation", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(State(game), RotationFactory.GetTestChain());
            StandIn.Hold(string.Empty);
            Run(game, 20);
        }

        public static void Run(TheGame game, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                game.Tick();
            }
        }

        /// <summary>
        /// Holds the buttons and keys of a typed input line for its frames, then releases them for
        /// one frame.
        /// </summary>
        public static void Press(TheGame game, string input)
        {
            Run(game, StandIn.Hold(input));
            StandIn.Hold(string.Empty);
            game.Tick();
        }

        /// <summary>
        /// The highlighted entry of the menu on the screen.
        /// </summary>
        public static string Highlighted()
        {
            return StandIn.Screen.Single(line => line.EndsWith("\" Gold") || line.EndsWith("\" DarkGray"));
        }

        /// <summary>
        /// Moves the highlight down to the option whose text starts with the name.
        /// </summary>
        public static void MoveTo(TheGame game, string name)
        {
            for (int i = 0; i < 20 && !Highlighted().StartsWith("\"" + name); i++)
            {
                Press(game, "DPadDown");
            }
        }

        public static void Choose(TheGame game, string name)
        {
            MoveTo(game, name);
            Press(game, "A");
        }

        /// <summary>
        /// The line of the play screen's panel that starts with the word.
        /// </summary>
        public static string Panel(string word)
        {
            return StandIn.Screen.Single(line => line.StartsWith("\"" + word + " "));
        }

        /// <summary>
        /// The state that the game is in.
        /// </summary>
        public static IGameState State(TheGame game)
        {
            return Field<IGameState>(game, "gameState");
        }

        /// <summary>
        /// The files saved for the guest, in the one storage container.
        /// </summary>
        public static string SavedFile(string name)
        {
            return Path.Combine(Directory.GetDirectories("SavedGames").Single(), "Guest-" + name);
        }

        /// <summary>
        /// A private field of the game or one of its parts, for what no screen shows.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// The content of a game that is not started, with its graphics device.
        /// </summary>
        public static ContentManager NewContent()
        {
            Game game = new Game();
            new GraphicsDeviceManager(game).ApplyChanges();
            game.Content.RootDirectory = "Content";
            return game.Content;
        }
    }
}
