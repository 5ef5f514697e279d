/*
 * Shows a background-only dialog that closes on any user action; showing, drawing and raising
 * ClosedEvent are left to the base Dialog, and no PC or Xbox input handling is added.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace RubiksCube
{
    /// <summary>
    /// Basic dialog utility class.
    /// </summary>
    public sealed class BasicDialog : Dialog
    {
        KeyboardState previousKeyboardState = Keyboard.GetState();
        GamePadState previousGamepadState = GamePad.GetState(BaseState.controllingPlayer);

        public BasicDialog(GraphicsDeviceManager graphics, string background)
            : base(graphics, background)
        {
        }

        protected override bool ShouldClose(UserAction action)
        {
            // Returning true for every action, Cancel included, means any input the base class
            // passes here ends the dialog.
            return true;
        }

        protected override void HandlePCInputs()
        {
        }

        protected override void HandleXBoxInputs()
        {
        }
    }
}
