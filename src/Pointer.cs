using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    /// <summary>
    /// <p>This class is used to render a pointer (ball) on each center sticker.</p>
    /// </summary>
    class Pointer : GameObject
    {
		private Sticker sticker;

        /// <summary>
        /// The pointer is drawn at 40% of the model size.
        /// </summary>
        public Pointer(Model model) : base(model)
        {
            scale = 0.40f;
        }

        public Sticker Sticker
        {
            set { this.sticker = value; }
        }

        /// <summary>
        /// Follows the attached sticker each frame, so Sticker must be set before the first Update.
        /// Z spins by 0.02 per update and wraps at 360. The color sits halfway between light gray
        /// and the sticker's color.
        /// </summary>
        public override void Update(GameTime time)
        {
			position = sticker.position;
			rotation = sticker.rotation;
			orientation.Z = (orientation.Z - 0.02f) % 360;
			orientation.X = sticker.orientation.X;
			orientation.Y = sticker.orientation.Y;
			color = Color.Lerp(Color.LightGray, sticker.color, 0.5f);
        }
    }
}
