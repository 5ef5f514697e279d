using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    /// <summary>
    /// <p>Abstract representation of a piece on the Rubik's Cube.</p>
    /// <p>Each cube object can hold several stickers, making a right cube 
    /// hold 3 stickers.</p>
    /// </summary>
    public sealed class Cube : DefaultGameObject
    {
        /// <summary>
        /// Holds the stickers attached to this piece. A corner piece holds 3, an edge 2 and a
        /// center 1.
        /// </summary>
        public readonly List<Sticker> stickers = new List<Sticker>();

        public Cube(Model model) : base(model){}

        public void AddSticker(Sticker sticker)
        {
            stickers.Add(sticker);
        }

        public override string ToString()
        {
 	        return string.Format("Cube[x:{0},y:{1},z:{2}]",position.X, position.Y, position.Z);
        }
    }
}
