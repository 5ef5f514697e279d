using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube
{
    /// <summary>
    /// A menu of options over its artwork. Up and down move the highlight; a selection cycles an
    /// option that holds a value in place, and closes the dialog on any other so that its owner
    /// acts by the option's name.
    /// </summary>
    public sealed class OptionsDialog : Dialog
    {
        /// <summary>
        /// Distance from the top of the artwork to the first option.
        /// </summary>
        private static readonly int TopMargin = 100;

        private readonly Options options;
        private int selected;
        private int leftMargin;

        public OptionsDialog(Options options, GraphicsDeviceManager graphics, string background)
            : base(graphics, background)
        {
            this.options = options;
            while (!this.options[this.selected].Visible)
            {
                this.selected++;
            }
        }

        public Options Options
        {
            get { return this.options; }
        }

        /// <summary>
        /// Index of the highlighted option.
        /// </summary>
        public int Selected
        {
            get { return this.selected; }
        }

        /// <summary>
        /// Distance from the left of the artwork to the options.
        /// </summary>
        public int LeftMargin
        {
            get { return this.leftMargin; }
            set { this.leftMargin = value; }
        }

        /// <summary>
        /// Moves the highlight by one, wrapping round and skipping hidden options.
        /// </summary>
        private void Move(int step)
        {
            do
            {
                this.selected = (this.selected + step + this.options.Count) % this.options.Count;
            } while (!this.options[this.selected].Visible);
            SoundProxy.PlaySound("select2");
        }

        protected override void HandleXBoxInputs()
        {
            if (Util.SinglePress(Buttons.DPadUp, this.gamePadState, this.lastGamePadState) ||
                Util.SinglePress(Buttons.LeftThumbstickUp, this.gamePadState, this.lastGamePadState))
            {
                Move(-1);
            }
            else if (Util.SinglePress(Buttons.DPadDown, this.gamePadState, this.lastGamePadState) ||
                Util.SinglePress(Buttons.LeftThumbstickDown, this.gamePadState, this.lastGamePadState))
            {
                Move(1);
            }
        }

        protected override void HandlePCInputs()
        {
            if (Util.SinglePress(Keys.Up, this.keyboardState, this.lastKeyboardState))
            {
                Move(-1);
            }
            else if (Util.SinglePress(Keys.Down, this.keyboardState, this.lastKeyboardState))
            {
                Move(1);
            }
        }

        /// <summary>
        /// A cancel always closes. A selection does nothing on a disabled option, cycles an option
        /// that holds a value and stays open, and otherwise runs the option and closes.
        /// </summary>
        protected override bool ShouldClose(UserAction action)
        {
            bool close = true;
            if (action == UserAction.Selected)
            {
                Option option = this.options[this.selected];
                close = option.Enabled && !(option.Value is Enum);
                option.Select();
            }
            return close;
        }

        /// <summary>
        /// The highlighted option is drawn in gold, disabled ones in grey (lighter when
        /// highlighted), hidden ones not at all.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
            this.spriteBatch.Begin();
            Vector2 location = new Vector2(this.Position.X + this.leftMargin, this.Position.Y + TopMargin);
            for (int i = 0; i < this.options.Count; i++)
            {
                Option option = this.options[i];
                if (option.Visible)
                {
                    Color color = i == this.selected ? Color.Gold : Color.White;
                    if (!option.Enabled)
                    {
                        color = i == this.selected ? Color.DarkGray : Color.Gray;
                    }
                    string text = option.ToString();
                    this.spriteBatch.DrawString(this.font, text, location, color);
                    location.Y += this.font.MeasureString(text).Y;
                }
            }
            this.spriteBatch.End();
        }
    }
}
