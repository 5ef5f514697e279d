using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace RubiksCube
{
    /// <summary>
    /// <p>Main game class implementing a Rubik's cube.</p>
    /// </summary>
    public class TheGame : Game, StorageProxy.IStoreListener
    {
        /// <summary>
        /// <p>Simple utility class to do a clean exit when settings changed.</p>
        /// </summary>
        private sealed class QuitTrigger : IOptionTrigger
        {
            readonly Game parent;
            public QuitTrigger(Game parent)
            {
                this.parent = parent;
            }
            /// <summary>
            /// Settings are saved before exiting so that the changed options apply on the next
            /// start.
            /// </summary>
            public void OnSelect()
            {
                StorageProxy.SaveConfig(BaseState.PlayerTagName);
                parent.Exit();
            }
        }

        /// <summary>
        /// Full-screen modes in order of preference. The first one the adapter supports is used.
        /// </summary>
        private static readonly VideoMode[] Modes =
        {
                new VideoMode(1920,1080),
                new VideoMode(1280,720)
        };
        private sealed class VideoMode
        {
            public int width;
            public int height;
            public VideoMode(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }

        GraphicsDeviceManager graphics;
        IGameState gameState;
        string player=string.Empty;

        /// <summary>
        /// <p>Sole constructor for <see cref="TheGame"/>.</p>
        /// </summary>
        public TheGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
            // Tried before multisampling is set, and ApplyChanges runs inside InitGraphicsMode.
            InitVideo();
            graphics.PreferMultiSampling = true;
            Content.RootDirectory = "Content";

            Components.Add(new GamerServicesComponent(this));
        }

        private void InitVideo()
        {
            bool success = false;
            int idx=0;
            // This stops at the first mode that succeeds. If every mode fails, the game exits.
            while (!success && (idx<Modes.Length))
            {// fall over graphics resolution modes
                VideoMode mode = Modes[idx++];
                success = InitGraphicsMode(mode.width, mode.height, true);
            }

            if (!success)
            {// no compatible modes where found!
                this.Exit();
            }
        }

        private void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            //get video display information and retrieve current pixel format
            DisplayModeCollection dmc = GraphicsAdapter.DefaultAdapter.SupportedDisplayModes;

            foreach (DisplayMode dm in dmc)
            {//set it for device to use
                if (dm.Width == 1920 && dm.Height == 1080)
                {
                    e.GraphicsDeviceInformation.PresentationParameters.BackBufferFormat = dm.Format;
                    e.GraphicsDeviceInformation.PresentationParameters.BackBufferHeight = dm.Height;
                    e.GraphicsDeviceInformation.PresentationParameters.BackBufferWidth = dm.Width;
                    e.GraphicsDeviceInformation.PresentationParameters.FullScreenRefreshRateInHz = dm.RefreshRate;
                    e.GraphicsDeviceInformation.PresentationParameters.IsFullScreen = true;
                }
            }
        }

        /// <summary>
        /// <p>Called after the game has finished loading components.</p>
        /// </summary>
        protected override void Initialize()
        {
            // The state chain is logo, then intro, then menu. Play returns to the menu both when
            // it completes and when it goes back. Play is a substate of the menu, which lets the
            // menu find it with GetState.
            IGameState play = new PlayState(graphics, Content, null, null);
            IGameState menu = new MenuState(graphics,Content);
            play.Next = menu;
            play.Previous = menu;
            menu.Add(play);

            IGameState intro = new IntroState(graphics, Content, null, menu);
            IGameState logo = new LogoState(graphics, Content, null, intro);
            this.gameState = logo;

            // setup quit on resolution change
            MainOptions.Instance[MainOptions.QuitOption].Value = new QuitTrigger(this);

            base.Initialize();
        }

        /// <summary>
        /// Full-screen modes are applied only when the adapter lists an exact width and height
        /// match. Windowed sizes only need to fit the current display mode.
        /// </summary>
        private bool InitGraphicsMode(int iWidth, int iHeight, bool bFullScreen)
        {
            // If we aren't using a full screen mode, the height and width of the window can
            // be set to anything equal to or smaller than the actual screen size.
            if (bFullScreen == false)
            {
                if ((iWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width)
                    && (iHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    graphics.PreferredBackBufferWidth = iWidth;
                    graphics.PreferredBackBufferHeight = iHeight;
                    graphics.IsFullScreen = bFullScreen;
                    graphics.ApplyChanges();
                    return true;
                }
            }
            else
            {
                // If we are using full screen mode, we should check to make sure that the display
                // adapter can handle the video mode we are trying to set.  To do this, we will
                // iterate thorugh the display modes supported by the adapter and check them against
                // the mode we want to set.
                foreach (DisplayMode dm in
                    GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                {
                    // Check the width and height of each mode against the passed values
                    if ((dm.Width == iWidth) && (dm.Height == iHeight))
                    {
                        // The mode is supported, so set the buffer formats, apply changes and return
                        graphics.PreferredBackBufferWidth = iWidth;
                        graphics.PreferredBackBufferHeight = iHeight;
                        graphics.IsFullScreen = bFullScreen;
                        graphics.ApplyChanges();
                        return true;
                    }
                }
            }

            // If we got this far, a supported video mode was not found, so return false.
            return false;
        }

        /// <summary>
        /// <p>Called when graphics resources need to be loaded.</p>
        /// </summary>
        protected override void LoadContent()
        {
            gameState.LoadContent();
        }

        #region IStoreListener Members
        /// <summary>
        /// Runs from the storage selector callback and resumes the current state once a device has
        /// been chosen.
        /// </summary>
        public void OnInitComplete()
        {
            // enable loading of game state now
            gameState.IsSuspended = false;
        }
        #endregion

        /// <summary>
        /// <p>Called when graphics resources need to be unloaded.</p>
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Files are reloaded only when the player tag differs from the one last loaded. An empty
        /// starting value makes the first call always load.
        /// </summary>
        private void ReloadSaves(string gamer)
        {
            if (player != BaseState.PlayerTagName)
            {
                StorageProxy.LoadScore(gamer);
                StorageProxy.LoadAwards(gamer);
                StorageProxy.LoadGame(gamer);
                StorageProxy.LoadConfig(gamer);
            }
            player = BaseState.PlayerTagName;
        }

        /// <summary>
        /// <p>Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.</p>
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The selector is requested until a device is connected, and saves load as soon as it
            // is.
            if (!StorageProxy.Initialized) StorageProxy.Initialize(this);
            if (StorageProxy.Initialized) ReloadSaves(BaseState.PlayerTagName);

            bool suspended = false;

            if (BaseState.playerDetected)
            {
                // Once a player has been detected, losing that controller pauses the game.
                suspended = !GamePad.GetState(BaseState.controllingPlayer).IsConnected; // suspend if no more controller is connected
            }

            // Losing window focus always suspends the game, whatever the controller state.
            gameState.IsSuspended = !this.IsActive ? true : suspended; // unpause game on focus

            gameState.Update(gameTime);
            if (gameState.IsComplete)
            {
                // The old state unloads before the next one loads. Saves are checked again because
                // the player may have changed during the transition.
                gameState.UnloadContent();
                gameState = gameState.Next;
                gameState.LoadContent();

                ReloadSaves(BaseState.PlayerTagName);
            }

            CheckTrial();


            base.Update(gameTime);
        }

        private void CheckTrial()
        {
            // Trial mode disables scores and difficulty. These two options are turned back on only
            // when difficulty is still disabled, so after a purchase this happens once.
            if (Guide.IsTrialMode)
            {
                MainOptions.Instance[MainOptions.ScoresOption].Enabled = false;
                MainOptions.Instance[MainOptions.DifficultyOption].Enabled = false;
            }
            else
            {
                if (!MainOptions.Instance[MainOptions.DifficultyOption].Enabled)
                {
                    MainOptions.Instance[MainOptions.ScoresOption].Enabled = true;
                    MainOptions.Instance[MainOptions.DifficultyOption].Enabled = true;
                }
            }
            MainOptions.Instance[MainOptions.ThankYouOption].Visible = !Guide.IsTrialMode;
            MainOptions.Instance[MainOptions.ColorPresetOption].Enabled = !Guide.IsTrialMode;
        }

        /// <summary>
        /// <p>Called when the game should draw itself.</p>
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            gameState.Draw(gameTime);

            base.Draw(gameTime);
        }
    }
}
