using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    /// <summary>
    /// <p>Small face object that identifies one of the 6 colors that are on 
    /// a cube's face.</p>
    /// <p>Sticker objects are attached to <see cref="Cube"/> to form a whole 
    /// face on a Rubik's Cube.</p>
    /// </summary>
    public sealed class Sticker : DefaultGameObject
    {
        /// <summary>
        /// Description of this sticker (color).
        /// </summary>
        public string description;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Sticker() : base(null) { }

        /// <summary>
        /// The description is informational only; it takes no part in equality.
        /// </summary>
        public Sticker(Model model, string description) : base(model)
        {
            this.description = description;
        }

        public override string  ToString()
        {
 	        return string.Format("{0}:{1}",description,position);
        }

        /// <summary>
        /// Equality is by color alone, so two stickers of the same color at different positions
        /// count as equal. Description and position are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj is Sticker)
            {
                equals = this.color.Equals((obj as Sticker).color);
            }
            return equals;
        }

        /// <summary>
        /// Kept in line with Equals: hashing uses only the color.
        /// </summary>
        public override int GetHashCode()
        {
            return color.GetHashCode();
        }
    }
}
