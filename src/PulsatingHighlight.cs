using System;
using Microsoft.Xna.Framework.Graphics;
namespace RubiksCube
{
    /// <summary>
    /// Brightens the object's color over 70 frames, then dims it over 70, and repeats. Each frame
    /// adds 1 to R, 2 to G and 3 to B.
    /// </summary>
    public sealed class PulsatingHighlight : IHighlight
    {
        #region Members
        /// <summary>
        /// Color Progress
        /// </summary>
        private int progress;
        /// <summary>
        /// Pulsate direction
        /// </summary>
        private PulsatingHighlight.Direction dir;
        /// <summary>
        /// original color
        /// </summary>
        private readonly Color original;
        /// <summary>
        /// our object
        /// </summary>
        private readonly GameObject obj;
        /// <summary>
        /// used to control the rate at which it pulsates
        /// </summary>
        private static readonly int Cycle = 70;
        /// <summary>
        /// pulsate color
        /// </summary>
        private static readonly byte colorInc = 3;
        #endregion
        #region Constructor

        public PulsatingHighlight(GameObject obj)
        {
            this.obj = obj;
            // The starting color is saved so that Cancel can restore it exactly.
            this.original = obj.color;
        }
        #endregion
        #region Utility
        /// <summary>
        /// applies the highlight
        /// </summary>
        public void Apply()
        {
            //change dirrection at the right cicle
            if (this.progress == 0)
            {
                this.dir = PulsatingHighlight.Direction.Up;
            }
            else
            {
                if (this.progress == PulsatingHighlight.Cycle)
                {
                    this.dir = PulsatingHighlight.Direction.Down;
                }
            }
            // At progress 70, B has gained 210. A channel above 45 would wrap around in the byte
            // and so not return to its value as expected.
            if (this.dir == PulsatingHighlight.Direction.Up)
            {
                this.obj.color.R += (byte)(PulsatingHighlight.colorInc - 2);
                this.obj.color.G += (byte)(PulsatingHighlight.colorInc - 1);
                this.obj.color.B += PulsatingHighlight.colorInc;
                this.progress++;
            }
            if (this.dir == PulsatingHighlight.Direction.Down)
            {
                this.obj.color.R -= (byte)(PulsatingHighlight.colorInc - 2);
                this.obj.color.G -= (byte)(PulsatingHighlight.colorInc - 1);
                this.obj.color.B -= PulsatingHighlight.colorInc;
                this.progress--;
            }
        }
        /// <summary>
        /// Cancels the highlight
        /// </summary>
        public void Cancel()
        {
            this.obj.color = this.original;
        }
        /// <summary>
        /// Retrieves the hashcode of the highlight
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return this.obj.GetHashCode();
        }
        /// <summary>
        /// Checks whether quals another highlight
        /// </summary>
        /// <param name="obj">the highlight</param>
        /// <returns>true or false</returns>
        public override bool Equals(object obj)
        {
            bool equal = false;
            if (obj is PulsatingHighlight)
            {
                PulsatingHighlight highLight = obj as PulsatingHighlight;
                equal = this.obj == highLight.obj;
            }
            return equal;
        }
        #endregion
        #region Direction Enumeration
        /// <summary>
        /// Direction of highlight pulsation
        /// </summary>
        private enum Direction
        {
            Up,
            Down
        }
        #endregion
    }
}
