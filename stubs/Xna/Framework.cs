// Stand-in for the XNA Framework 3.1: the game loop, the graphics device manager and the typed
// input that stands in for the pad and keyboard. Only the members that the game, its tests and
// the start call are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    /// <summary>
    /// Time of a frame. The game reads nothing from it.
    /// </summary>
    public class GameTime
    {
        internal GameTime()
        {
        }
    }

    /// <summary>
    /// A part of the game that the game holds in its components.
    /// </summary>
    public class GameComponent
    {
        public GameComponent(Game game)
        {
        }
    }

    public sealed class GameComponentCollection : Collection<GameComponent>
    {
        internal GameComponentCollection()
        {
        }
    }

    /// <summary>
    /// The game loop. <see cref="Run"/> plays frames at 60 a second driven by typed input;
    /// <see cref="Tick"/> plays one frame at once, for tests.
    /// </summary>
    public class Game : IDisposable
    {
        private static readonly int FramesPerSecond = 60;

        private readonly ContentManager content;
        private readonly GameComponentCollection components = new GameComponentCollection();
        private readonly GameTime gameTime = new GameTime();
        internal GraphicsDeviceManager graphicsDeviceManager;
        private bool initialized;
        private bool exiting;
        private long frames;

        public Game()
        {
            this.content = new ContentManager(this);
        }

        public ContentManager Content
        {
            get { return this.content; }
        }

        public GameComponentCollection Components
        {
            get { return this.components; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return this.graphicsDeviceManager.GraphicsDevice; }
        }

        /// <summary>
        /// The game always has the focus.
        /// </summary>
        public bool IsActive
        {
            get { return true; }
        }

        public event EventHandler Exiting;

        public void Exit()
        {
            if (!this.exiting)
            {
                this.exiting = true;
                if (this.Exiting != null)
                {
                    this.Exiting(this, EventArgs.Empty);
                }
            }
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Plays one frame without waiting, initializing the game on the first call. What the
        /// frame draws is then in <see cref="StandIn.Screen"/>.
        /// </summary>
        public void Tick()
        {
            if (!this.initialized)
            {
                this.initialized = true;
                Initialize();
            }
            Update(this.gameTime);
            StandIn.Screen.Clear();
            Draw(this.gameTime);
        }

        /// <summary>
        /// Plays frames until <see cref="Exit"/>. Each line of standard input is held for its
        /// frames (see <see cref="StandIn.Hold"/>), then comes one frame with nothing held, and the
        /// screen of that frame and what was played since the last report are printed. Frames go
        /// on while no line is waiting; the end of input ends the game.
        /// </summary>
        public void Run()
        {
            Queue<string> lines = new Queue<string>();
            Thread reader = new Thread(delegate()
            {
                string read;
                do
                {
                    read = Console.ReadLine();
                    lock (lines)
                    {
                        lines.Enqueue(read);
                    }
                } while (read != null);
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            while (!this.exiting)
            {
                bool waiting;
                string line = null;
                lock (lines)
                {
                    waiting = lines.Count > 0;
                    if (waiting)
                    {
                        line = lines.Dequeue();
                    }
                }

                if (!waiting)
                {
                    Frame(clock);
                }
                else if (line == null)
                {
                    Exit();
                }
                else
                {
                    RunLine(line, clock);
                }
            }
            UnloadContent();
        }

        private void RunLine(string line, Stopwatch clock)
        {
            int count;
            try
            {
                count = StandIn.Hold(line);
            }
            catch (ArgumentException)
            {
                Console.WriteLine("unknown input: {0}", line);
                return;
            }
            for (int i = 0; i < count && !this.exiting; i++)
            {
                Frame(clock);
            }
            StandIn.Hold(string.Empty);
            if (!this.exiting)
            {
                Frame(clock);
            }
            StandIn.Print();
        }

        private void Frame(Stopwatch clock)
        {
            Tick();
            this.frames++;
            long wait = this.frames * 1000 / FramesPerSecond - clock.ElapsedMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class GraphicsDeviceInformation
    {
        private readonly PresentationParameters presentationParameters;

        internal GraphicsDeviceInformation(PresentationParameters presentationParameters)
        {
            this.presentationParameters = presentationParameters;
        }

        public PresentationParameters PresentationParameters
        {
            get { return this.presentationParameters; }
        }
    }

    public sealed class PreparingDeviceSettingsEventArgs : EventArgs
    {
        private readonly GraphicsDeviceInformation graphicsDeviceInformation;

        internal PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            this.graphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation
        {
            get { return this.graphicsDeviceInformation; }
        }
    }

    /// <summary>
    /// Makes the graphics device when the settings are applied.
    /// </summary>
    public class GraphicsDeviceManager
    {
        private GraphicsDevice graphicsDevice;

        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
            this.PreferredBackBufferWidth = 800;
            this.PreferredBackBufferHeight = 600;
        }

        public int PreferredBackBufferWidth { get; set; }

        public int PreferredBackBufferHeight { get; set; }

        public bool IsFullScreen { get; set; }

        public bool PreferMultiSampling { get; set; }

        public ShaderProfile MinimumPixelShaderProfile { get; set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return this.graphicsDevice; }
        }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        /// <summary>
        /// Never raised: the stand-in's device is never lost.
        /// </summary>
        public event EventHandler DeviceReset
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Raises <see cref="PreparingDeviceSettings"/> with the preferred settings, then makes the
        /// device with the settings as the handlers left them.
        /// </summary>
        public void ApplyChanges()
        {
            PresentationParameters parameters = new PresentationParameters();
            parameters.BackBufferWidth = this.PreferredBackBufferWidth;
            parameters.BackBufferHeight = this.PreferredBackBufferHeight;
            parameters.IsFullScreen = this.IsFullScreen;
            if (this.PreparingDeviceSettings != null)
            {
                this.PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(
                    new GraphicsDeviceInformation(parameters)));
            }
            this.graphicsDevice = new GraphicsDevice(parameters);
        }
    }

    /// <summary>
    /// What the stand-in shows instead of a screen and speakers, and the input that it is given:
    /// the typed input of <see cref="Game.Run"/> and the tests go through here.
    /// </summary>
    public static class StandIn
    {
        /// <summary>
        /// What the last frame drew: each texture as [its asset name], each string in quotes with
        /// its colour.
        /// </summary>
        public static readonly List<string> Screen = new List<string>();

        /// <summary>
        /// The sound cues played, as "(sound) name", and the songs started, as "(music) name",
        /// since the last report.
        /// </summary>
        public static readonly List<string> Played = new List<string>();

        /// <summary>
        /// Holds the buttons (names of <see cref="Buttons"/>) and keys ("Keys." and a name of
        /// <see cref="Keys"/>) of a line on pad One and the keyboard, and releases the others.
        /// Returns the number of frames given last on the line, 1 when none is.
        /// </summary>
        public static int Hold(string line)
        {
            Buttons buttons = 0;
            List<Keys> keys = new List<Keys>();
            int frames = 1;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                if (i == words.Length - 1 && int.TryParse(words[i], out frames))
                {
                    break;
                }
                frames = 1;
                if (words[i].StartsWith("Keys."))
                {
                    keys.Add((Keys)Enum.Parse(typeof(Keys), words[i].Substring(5)));
                }
                else
                {
                    buttons |= (Buttons)Enum.Parse(typeof(Buttons), words[i]);
                }
            }
            GamePad.held = buttons;
            Keyboard.held = keys.ToArray();
            return frames;
        }

        /// <summary>
        /// The file of a path given from the program's folder, with backslashes as separators.
        /// </summary>
        internal static string PathOf(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, name.Replace('\\', Path.DirectorySeparatorChar));
        }

        internal static void Print()
        {
            foreach (string item in Screen)
            {
                Console.WriteLine(item);
            }
            foreach (string item in Played)
            {
                Console.WriteLine(item);
            }
            Played.Clear();
            Console.WriteLine();
        }
    }
}
