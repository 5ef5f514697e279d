using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube
{
    /// <summary>
    /// A screen of artwork over a dark backdrop that takes the player's input while it is shown,
    /// and closes on a selection or a cancel that it accepts.
    /// </summary>
    public abstract class Dialog
    {
        #region Member Data

        protected readonly GraphicsDeviceManager graphics;
        private readonly string background;
        private Texture2D artwork;
        protected SpriteBatch spriteBatch;
        protected SpriteFont font;

        /// <summary>
        /// The backdrop behind the artwork; nothing is drawn when it has no size.
        /// </summary>
        protected Rectangle back;

        private Vector2 position;
        private int width;
        private bool active;
        private bool transparent;

        /// <summary>
        /// Input of this update and of the one before, to act on presses only.
        /// </summary>
        protected GamePadState gamePadState;
        protected GamePadState lastGamePadState;
        protected KeyboardState keyboardState;
        protected KeyboardState lastKeyboardState;

        #endregion

        #region Constructors

        /// <param name="graphics">Graphics device manager</param>
        /// <param name="background">Name of the artwork under Textures</param>
        public Dialog(GraphicsDeviceManager graphics, string background)
        {
            this.graphics = graphics;
            this.background = background;
        }

        #endregion

        #region Properties

        public bool IsActive
        {
            get { return this.active; }
        }

        /// <summary>
        /// Whether the artwork is blended with what lies under it.
        /// </summary>
        public bool Transparent
        {
            get { return this.transparent; }
            set { this.transparent = value; }
        }

        /// <summary>
        /// Top-left corner of the artwork, which is centred on the screen.
        /// </summary>
        public Vector2 Position
        {
            get { return this.position; }
        }

        public int Width
        {
            get { return this.width; }
        }

        #endregion

        #region Events

        public enum UserAction
        {
            Selected,
            Cancel
        }

        public delegate void Closed(UserAction action);

        /// <summary>
        /// Raised after the dialog has closed itself.
        /// </summary>
        public event Closed ClosedEvent;

        #endregion

        #region Utility

        public virtual void Load(ContentManager content)
        {
            this.artwork = content.Load<Texture2D>("Textures\\" + this.background);
            this.font = content.Load<SpriteFont>("Fonts\\Default");
            this.spriteBatch = new SpriteBatch(this.graphics.GraphicsDevice);
            Viewport viewport = this.graphics.GraphicsDevice.Viewport;
            this.back = new Rectangle(0, 0, viewport.Width, viewport.Height);
            this.position = new Vector2((viewport.Width - this.artwork.Width) / 2, (viewport.Height - this.artwork.Height) / 2);
            this.width = this.artwork.Width;
        }

        /// <summary>
        /// The input is taken afresh, so the press that opened the dialog does not act in it.
        /// </summary>
        public virtual void Show()
        {
            this.active = true;
            this.lastGamePadState = GamePad.GetState(BaseState.controllingPlayer);
            this.lastKeyboardState = Keyboard.GetState();
        }

        public virtual void Hide()
        {
            this.active = false;
        }

        /// <summary>
        /// A or Enter selects; B, Back or Escape cancels.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            this.gamePadState = GamePad.GetState(BaseState.controllingPlayer);
            this.keyboardState = Keyboard.GetState();

            HandleXBoxInputs();
            HandlePCInputs();

            bool selected = Util.SinglePress(Buttons.A, this.gamePadState, this.lastGamePadState) ||
                Util.SinglePress(Keys.Enter, this.keyboardState, this.lastKeyboardState);
            bool cancel = Util.SinglePress(Buttons.B, this.gamePadState, this.lastGamePadState) ||
                Util.SinglePress(Buttons.Back, this.gamePadState, this.lastGamePadState) ||
                Util.SinglePress(Keys.Escape, this.keyboardState, this.lastKeyboardState);

            this.lastGamePadState = this.gamePadState;
            this.lastKeyboardState = this.keyboardState;

            if (selected)
            {
                Close(UserAction.Selected);
            }
            else if (cancel)
            {
                Close(UserAction.Cancel);
            }
        }

        private void Close(UserAction action)
        {
            if (ShouldClose(action))
            {
                Hide();
                if (this.ClosedEvent != null)
                {
                    this.ClosedEvent(action);
                }
            }
        }

        public virtual void Draw()
        {
            // The artwork tinted dark and stretched over the screen makes the backdrop.
            if (this.back.Width > 0 && this.back.Height > 0)
            {
                this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                this.spriteBatch.Draw(this.artwork, this.back, new Color(0, 0, 0, 160));
                this.spriteBatch.End();
            }
            this.spriteBatch.Begin(this.transparent ? SpriteBlendMode.AlphaBlend : SpriteBlendMode.None);
            this.spriteBatch.Draw(this.artwork, this.position, Color.White);
            this.spriteBatch.End();
        }

        /// <summary>
        /// Whether the dialog closes on the action.
        /// </summary>
        protected abstract bool ShouldClose(UserAction action);

        protected abstract void HandleXBoxInputs();

        protected abstract void HandlePCInputs();

        #endregion
    }
}
