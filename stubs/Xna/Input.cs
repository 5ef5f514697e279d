// Stand-in for the XNA Framework 3.1: the pads and the keyboard. Their state is what
// StandIn.Hold last set: pad One is connected, the others are not. Only the members that the game
// calls are here.
using System;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 4096,
        B = 8192,
        LeftThumbstickLeft = 2097152,
        RightTrigger = 4194304,
        LeftTrigger = 8388608,
        RightThumbstickUp = 16777216,
        RightThumbstickDown = 33554432,
        RightThumbstickRight = 67108864,
        RightThumbstickLeft = 134217728,
        LeftThumbstickUp = 268435456,
        LeftThumbstickDown = 536870912,
        LeftThumbstickRight = 1073741824
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        D1 = 49,
        D2 = 50,
        D3 = 51,
        A = 65,
        D = 68,
        S = 83,
        W = 87,
        LeftShift = 160,
        RightShift = 161,
        OemPlus = 187,
        OemMinus = 189
    }

    public struct GamePadButtons
    {
        private readonly Buttons buttons;

        internal GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        public ButtonState Start
        {
            get { return State(Buttons.Start); }
        }

        public ButtonState LeftShoulder
        {
            get { return State(Buttons.LeftShoulder); }
        }

        public ButtonState RightShoulder
        {
            get { return State(Buttons.RightShoulder); }
        }

        private ButtonState State(Buttons button)
        {
            return (this.buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    /// <summary>
    /// The sticks: a thumbstick button held puts its stick fully over.
    /// </summary>
    public struct GamePadThumbSticks
    {
        private readonly Buttons buttons;

        internal GamePadThumbSticks(Buttons buttons)
        {
            this.buttons = buttons;
        }

        public Vector2 Left
        {
            get
            {
                return Stick(Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight,
                    Buttons.LeftThumbstickDown, Buttons.LeftThumbstickUp);
            }
        }

        public Vector2 Right
        {
            get
            {
                return Stick(Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight,
                    Buttons.RightThumbstickDown, Buttons.RightThumbstickUp);
            }
        }

        private Vector2 Stick(Buttons left, Buttons right, Buttons down, Buttons up)
        {
            return new Vector2(Axis(left, right), Axis(down, up));
        }

        /// <summary>
        /// Each axis here is only -1, 0 or 1: it is set by the held thumbstick direction flags and
        /// is 0 when both ends are held. XNA instead reads the analog stick, which gives any value
        /// from -1 to 1 and derives those direction flags from it.
        /// </summary>
        private float Axis(Buttons negative, Buttons positive)
        {
            float axis = 0;
            if ((this.buttons & negative) != 0)
            {
                axis -= 1;
            }
            if ((this.buttons & positive) != 0)
            {
                axis += 1;
            }
            return axis;
        }
    }

    public struct GamePadState
    {
        private readonly Buttons buttons;
        private readonly bool isConnected;

        internal GamePadState(Buttons buttons, bool isConnected)
        {
            this.buttons = buttons;
            this.isConnected = isConnected;
        }

        public bool IsConnected
        {
            get { return this.isConnected; }
        }

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(this.buttons); }
        }

        public GamePadThumbSticks ThumbSticks
        {
            get { return new GamePadThumbSticks(this.buttons); }
        }

        public bool IsButtonDown(Buttons button)
        {
            return (this.buttons & button) == button;
        }

        public bool IsButtonUp(Buttons button)
        {
            return !IsButtonDown(button);
        }
    }

    public static class GamePad
    {
        internal static Buttons held;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex == PlayerIndex.One)
            {
                return new GamePadState(held, true);
            }
            return new GamePadState();
        }
    }

    public struct KeyboardState
    {
        private readonly Keys[] keys;

        internal KeyboardState(Keys[] keys)
        {
            this.keys = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return this.keys != null && Array.IndexOf(this.keys, key) >= 0;
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }
    }

    public static class Keyboard
    {
        internal static Keys[] held = new Keys[0];

        public static KeyboardState GetState()
        {
            return new KeyboardState(held);
        }
    }
}
