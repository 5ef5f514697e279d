/*
 * Runs the main menu. An options dialog acts as the hub, and choosing Thank You, Scores or Help
 * hides it and shows a secondary dialog whose close handler brings the hub back. On each frame,
 * Update and Draw serve only the first active dialog in a fixed order, after Update has refreshed
 * which entries are enabled or visible from the save and trial status. Choosing Start or Resume
 * sets Next to the PlayState found in substates and marks this state complete, and TheGame then
 * unloads this state and loads the next one.
 */
using System;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube
{
    /// <summary>
    /// Main state of the game.
    /// </summary>
    public sealed class MenuState : BaseState, SoundProxy.IMediaListener
    {
        /// <summary>
        /// Set only by a Start or Resume choice; TheGame's Update switches to Next once it reads
        /// true.
        /// </summary>
        bool complete;
        SpriteFont largeFont;
        SpriteFont defaultFont;
        SpriteBatch spriteBatch;
        int index; // selected index to menu option
        float alpha; // used for title animation

        readonly Options options = MainOptions.Instance;
        /// <summary>
        /// Read once at construction; it is the wrap bound used by IncrementIndex and
        /// DecrementIndex.
        /// </summary>
        readonly int maxOptions = MainOptions.Instance.Count;

        Texture2D background;
        Microsoft.Xna.Framework.Rectangle dimension;
        /// <summary>
        /// Top-left corner that centres the background on the viewport; computed in LoadContent.
        /// </summary>
        Vector2 position2;
        OptionsDialog mainOptionsDlg;
        ThankYouDialog thankYouDlg;
        BasicDialog controlsDlg;
        AwardsDialog awardsDlg;
        BasicDialog errorDlg;
        Microsoft.Xna.Framework.Media.Song introSong;

        KeyboardState previousKeyboardState = Keyboard.GetState();
        GamePadState previousGamepadState = GamePad.GetState(controllingPlayer);

        #region IGameState
        public override bool IsComplete
        {
            get { return complete; }
        }
        /// <see cref="GameState.PresenceMode"/>
        public override GamerPresenceMode PresenceMode
        {
            get
            {
                return GamerPresenceMode.AtMenus;
            }
        }
        #endregion

        /// <summary>
        /// Each secondary dialog's close handler hides that dialog and reshows mainOptionsDlg, so
        /// every path leads back to the hub.
        /// </summary>
        public MenuState(GraphicsDeviceManager graphics, ContentManager content) : base(graphics,content,null,null)
        {
            mainOptionsDlg = new OptionsDialog(MainOptions.Instance, graphics, "optionsmenu");
            mainOptionsDlg.LeftMargin = 25;
            mainOptionsDlg.ClosedEvent += new Dialog.Closed(mainOptionsDlg_ClosedEvent);

            thankYouDlg = new ThankYouDialog(graphics);
            thankYouDlg.ClosedEvent += new Dialog.Closed(thankYouDlg_ClosedEvent);

            controlsDlg = new BasicDialog(graphics, "controlsxbmenu");
            controlsDlg.ClosedEvent += new Dialog.Closed(controlsDlg_ClosedEvent);

            awardsDlg = new AwardsDialog(graphics);
            awardsDlg.ClosedEvent += new Dialog.Closed(awardsDlg_ClosedEvent);

            errorDlg = new BasicDialog(graphics, "error");
            errorDlg.ClosedEvent += new Dialog.Closed(errorDlg_ClosedEvent);
        }

        void errorDlg_ClosedEvent(Dialog.UserAction action)
        {
            errorDlg.Hide();
            mainOptionsDlg.Show();
        }

        private void awardsDlg_ClosedEvent(Dialog.UserAction action)
        {
            awardsDlg.Hide();
            mainOptionsDlg.Show();
        }

        private void controlsDlg_ClosedEvent(Dialog.UserAction action)
        {
            controlsDlg.Hide();
            mainOptionsDlg.Show();
        }

        private void thankYouDlg_ClosedEvent(Dialog.UserAction action)
        {
            thankYouDlg.Hide();
            mainOptionsDlg.Show();
        }

        /// <see cref="GameState.LoadContent"/>
        public override void LoadContent()
        {
            SoundProxy.RepeatTrack(true);

            dimension = new Microsoft.Xna.Framework.Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            // Reset here because the same instance is re-entered after play, and a leftover true
            // would make TheGame leave the menu at once.
            complete = false;
            // Fresh input snapshots keep a press from the previous state from counting as a new
            // one.
            previousKeyboardState = Keyboard.GetState();
            previousGamepadState = GamePad.GetState(controllingPlayer);
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice); // create spritebatch object for rendering
            largeFont = content.Load<SpriteFont>(@"Fonts\Large");
            defaultFont = content.Load<SpriteFont>(@"Fonts\Default");

            background = content.Load<Texture2D>(@"Textures\background");

            mainOptionsDlg.Show();
            mainOptionsDlg.Load(content);

            thankYouDlg.Load(content);
            controlsDlg.Load(content);
            awardsDlg.Load(content);
            errorDlg.Load(content);

            // Example: a 1280x720 viewport and a 1024x512 background give (128, 104); a background
            // larger than the viewport gives negative values.
            position2 = new Vector2((dimension.Width - background.Width)/2, (dimension.Height - background.Height)/2);

            // The intro song is loaded only if nothing is playing, so returning to the menu does
            // not restart music that is still running.
            if (!SoundProxy.IsPlayingTrack)
            {
                introSong = content.Load<Microsoft.Xna.Framework.Media.Song>(@"Audio\intro");
                SoundProxy.PlayTrack(introSong);
            }
        }

        private void mainOptionsDlg_ClosedEvent(Dialog.UserAction action)
        {
            // A cancel acts on no option.
            string name = action == Dialog.UserAction.Cancel ? null : mainOptionsDlg.Options[mainOptionsDlg.Selected].Name;

            // A Cancel gives a null name, so none of these branches run for it.
            if (name == MainOptions.StartOption)
            {
                complete = true;
                Next = GetState(typeof(PlayState));
            }
            else if (name == MainOptions.ResumeOption)
            {
                // Next comes from GetState and is null if no PlayState was added to substates.
                Next = GetState(typeof(PlayState));
                complete = true;

                // GameSave is a struct, so Instance returns a copy; the flag only takes effect
                // once the copy is written back through the setter.
                GameSave save = GameSave.Instance;
                save.resume = true;
                GameSave.Instance = save;
            }
            else if (name == MainOptions.ThankYouOption)
            {
                mainOptionsDlg.Hide();
                thankYouDlg.Show();
            }
            else if (name == MainOptions.ScoresOption)
            {
                mainOptionsDlg.Hide();
                awardsDlg.Show();
            }
            else if (name == MainOptions.HelpOption)
            {
                mainOptionsDlg.Hide();
                controlsDlg.Show();
            }
            else if (name == MainOptions.BuyGameOption)
            {
                BuyGame();
            }

            // After a Cancel the hub is shown again so the menu stays on screen.
            if (action == Dialog.UserAction.Cancel)
            {
                mainOptionsDlg.Show();
            }
        }

        /// <see cref="GameState.UnloadContent"/>
        public override void UnloadContent()
        {
            // unload all resources first
            content.Unload();
        }

        private void ProcessXBoxInput()
        {
        }

        private void ProcessPCInput()
        {
        }

        private void DecrementIndex()
        {
            // Example with maxOptions 5: from index 0 this wraps to 4, and if option 4 is hidden
            // the loop below steps down to 3.
            index--;

            if (index < 0)
            {
                index = maxOptions - 1;
            }

            while (!options[index].Visible)
            {
                index--;
            }

            SoundProxy.PlaySound(@"select2");
        }

        private void IncrementIndex()
        {
            // Example with maxOptions 5: from index 4 this wraps to 0, and the loop below then
            // steps past any hidden options.
            index++;

            if (index == maxOptions)
            {
                index = 0;
            }

            while (!options[index].Visible)
            {
                index++;
            }

            SoundProxy.PlaySound(@"select2");
        }

        /// <see cref="GameState.Update"/>
        public override void Update(GameTime gameTime)
        {
            // Resume is enabled only when a save with nonzero ticks exists and the game is not a
            // trial; Buy is shown only in trial mode.
            MainOptions.Instance[MainOptions.ResumeOption].Enabled = !GameSave.Instance.IsEmpty && !Guide.IsTrialMode;
            MainOptions.Instance[MainOptions.BuyGameOption].Visible = Guide.IsTrialMode;

            // At 0.2 per update, alpha wraps past 2π (about 6.283) after roughly 31 to 32 updates,
            // which makes one animation cycle.
            alpha += 0.2f;
            alpha %= (float)(2 * Math.PI);

            // At most one dialog is updated per frame; the first active one in this order wins.
            if (mainOptionsDlg.IsActive)
            {
                mainOptionsDlg.Update(gameTime);
            }
            else if (thankYouDlg.IsActive)
            {
                thankYouDlg.Update(gameTime);
            }
            else if (controlsDlg.IsActive)
            {
                controlsDlg.Update(gameTime);
            }
            else if (awardsDlg.IsActive)
            {
                awardsDlg.Update(gameTime);
            }
            else if (errorDlg.IsActive)
            {
                errorDlg.Update(gameTime);
            }
        }

        private float GetOffset(float p)
        {
            // Swings p by up to 1.5 either way: alpha 0 gives p + 1.5, and alpha π gives p - 1.5.
            return (float)((p + (1.5f * Math.Cos(alpha))));
        } 

        /// <see cref="GameState.Draw"/>
        public override void Draw(GameTime gameTime)
        {
            // The background is drawn first in its own batch so that the active dialog is drawn on
            // top of it.
            spriteBatch.Begin();
            spriteBatch.Draw(background, position2, Color.White);
            spriteBatch.End();

            // Uses the same priority order as Update, so the dialog drawn is the one receiving
            // updates.
            if (mainOptionsDlg.IsActive)
            {
                mainOptionsDlg.Draw();
            }
            else if (thankYouDlg.IsActive)
            {
                thankYouDlg.Draw();
            }
            else if (controlsDlg.IsActive)
            {
                controlsDlg.Draw();
            }
            else if (awardsDlg.IsActive)
            {
                awardsDlg.Draw();
            }
            else if (errorDlg.IsActive)
            {
                errorDlg.Draw();
            }
        }

        private IGameState GetState(Type type)
        {
            IGameState state = null;
            // The search runs over the whole list without stopping, so if two substates share a
            // type, the last one is returned; if none matches, the result is null.
            foreach (IGameState st in substates)
            {
                if (st.GetType() == type)
                {
                    state = st;
                }
            }

            return state;
        }
        #region IMediaListener Members

        public void OnTrackStopped()
        {
        }

        #endregion

        private void BuyGame() 
        {
            // load marketplace
            try
            {
                SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];

                // With no signed-in gamer on the controlling player, a single sign-in pane is
                // requested before the marketplace is opened.
                if (gamer == null)
                {
                    Guide.ShowSignIn(1, true);
                }
                // If any call here throws, the catch hides the hub and shows the error dialog,
                // whose close handler brings the hub back.
                Guide.ShowMarketplace(controllingPlayer);
            }
            catch { mainOptionsDlg.Hide(); errorDlg.Show(); }
        }
    }
}
