/*
 * Animates a quarter turn of one slice of the cube and then brings the face tables up to date.
 * Each Apply call adds one step, in degrees, to the rotation of every cube and sticker in the
 * slice picked by type and index; when progress reaches 90 the sticker references are moved
 * between StickerSides so the data matches the picture, and the cube is reset. Rotations link
 * through next: Apply works on this one until it is finished and then forwards each call to the
 * next, so a chain plays out one turn after another. Step sizes and sounds depend on the
 * expert-mode setting read from MainOptions.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    public sealed class Rotation
    {
        #region Member Data

        /// <summary>
        /// Fixed coordinate of the slice that turns: x for Up/Down, y for Left/Right, z for
        /// ZUp/ZDown; 0 and 2 are treated as the outer slices that also carry a whole face.
        /// </summary>
        public readonly int index;
        /// <summary>
        /// Picks the axis and the direction together; Apply shows the mapping.
        /// </summary>
        public readonly Rotation.Type type;

        /// <summary>
        /// Degrees turned so far, from 0 up to MaxProgress.
        /// </summary>
        private float progress; // Current progress
        /// <summary>
        /// The constructor sets both steps again from expert mode.
        /// </summary>
        private float progressStep = 3f; //Progress Step
        private float fastProgressStep = 9f; //Fast Progress Step
        /// <summary>
        /// A turn is always a quarter turn; CanRotate and Null both measure against this.
        /// </summary>
        private static readonly float MaxProgress = 90f; //Maximum Progress
        /// <summary>
        /// Next rotation to run once this one is done; null ends the chain.
        /// </summary>
        public Rotation next; // Rotation chain link
        /// <summary>
        /// True only when expert mode is Off; casting the option's Value requires it to hold an
        /// Options.Switch. Cleared once the rotate sound has played, so it sounds once per turn.
        /// </summary>
        internal bool playRotateSound = ((Options.Switch)MainOptions.Instance[MainOptions.ExpertModeOption].Value == Options.Switch.Off?true:false);
        #endregion

        #region Constructors

        /// <summary>
        /// Expert mode On gives 3 and 9 degree steps, i.e. 30 Apply calls for a turn on its own and
        /// 10 when chained; Off gives 90, so the whole turn happens in one Apply call.
        /// </summary>
        public Rotation(Rotation.Type type, int index)
        {
            this.type = type;
            this.index = index;
            if ((Options.Switch)MainOptions.Instance[MainOptions.ExpertModeOption].Value == Options.Switch.On)
            {
                this.progressStep = 3;
                this.fastProgressStep = 9;
            }
            else
            {
                this.progressStep = 90f;
                this.fastProgressStep = this.progressStep;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Overrides the chained step chosen by the constructor, so it has effect only when set
        /// after construction.
        /// </summary>
        public float FastSpeed { set { this.fastProgressStep = value; } }

        /// <summary>
        /// Is there more rotation for this row to be done?
        /// </summary>
        private bool CanRotate
        {
            // Strict comparison, so progress equal to 90 counts as done.
            get { return this.progress < Rotation.MaxProgress; 
            }
        }
        /// <summary>
        /// Whether this rotation is linked to another rotation
        /// </summary>
        public bool Chained
        {
            get { return this.next != null; }
        }
        /// <summary>
        /// Is the rotation complete? I.e. don't have to do anything else.
        /// </summary>
        public bool IsComplete
        {
            // A turn is complete when its own 90 degrees are done and, if linked, the rest of the
            // chain is complete too, checked recursively down to the last link.
            get
            {
                bool complete = !this.CanRotate;
                if (this.Chained)
                {
                    complete = complete && (this.next == null || this.next.IsComplete);
                }
                return complete;
            }
        }

        /// <summary>
        /// Builds a fresh rotation whose progress already equals MaxProgress, so Apply turns
        /// nothing and it reports complete; it still reads expert mode through the constructor.
        /// </summary>
        public static Rotation Null
        { 
            get 
            {
                Rotation n = new Rotation(Rotation.Type.Up, 0);
                n.progress = Rotation.MaxProgress;
                return n;
            } 
        }

        #endregion

        #region Utility

        /// <summary>
        /// Applies one step of the rotation to the cube
        /// </summary>
        /// <param name="rubiksCube"></param>
        public void Apply(RubiksCube rubiksCube)
        {
            // Linked rotations use the fast step; the last link, having no next, uses the normal
            // step.
            float step = this.Chained ? this.fastProgressStep : this.progressStep; // Find which step to use
            if (this.CanRotate) // If this animation is not complete yet
            {
                // The rotate sound plays on the first step of an unlinked rotation and only once,
                // since the flag is cleared right after.
                if (this.playRotateSound &&
                       this.next == null)
                {
                    SoundProxy.PlaySound("rotate");
                    this.playRotateSound = false;
                }
                float delta = step; // get the step
                // Angles stored on cubes and stickers are radians, so the degree step is
                // converted; e.g. a 3 degree step adds about 0.0524.
                delta = MathHelper.ToRadians(delta); // Convert to Radians
                // Up and Down turn about the X axis, Left and Right about Y, ZUp and ZDown about
                // Z; Up, Left and ZUp negate the angle.
                if (this.type == Rotation.Type.Up || this.type == Rotation.Type.Down) // If rotating up or down
                {
                    if (this.type == Rotation.Type.Up) // if up the delta is reversed
                    {
                        delta = -delta;
                    }
                    for (int i = 0; i < RubiksCube.Cubes; i++) // For each cube (y) 
                    {
                        for (int j = 0; j < RubiksCube.Cubes; j++) // For each cube (z)
                        {
                            // index fixes x, so the slice is the plane cubes[index, *, *].
                            Cube cube = rubiksCube.cubes[this.index, i, j]; // Get the cube
                            Vector3 rotation = cube.rotation;
                            rotation.X = (rotation.X + delta) % 360f; // Update rotation
                            cube.rotation = rotation;
                            // Stickers carry their own rotation and are turned by the same amount
                            // so they move with their cube.
                            foreach (Sticker sticker in cube.stickers) // For each sticker
                            {
                                rotation = sticker.rotation;
                                rotation.X = (rotation.X + delta) % 360f;
                                sticker.rotation = rotation;
                            }
                        }
                    }
                }
                else
                    if (this.type == Rotation.Type.Left || this.type == Rotation.Type.Right) // If rotating left or right
                    {
                        if (this.type == Rotation.Type.Left) // if left the delta is reversed
                        {
                            delta = -delta;
                        }
                        for (int i = 0; i < RubiksCube.Cubes; i++) // For each cube (x) 
                        {
                            for (int j = 0; j < RubiksCube.Cubes; j++) // For each cube (z)
                            {
                                // index fixes y for a Left or Right turn.
                                Cube cube = rubiksCube.cubes[i, this.index, j]; // Get the cube
                                Vector3 rotation = cube.rotation;
                                rotation.Y = (rotation.Y + delta) % 360f; // Update rotation
                                cube.rotation = rotation;
                                foreach (Sticker sticker in cube.stickers) // For each sticker
                                {
                                    rotation = sticker.rotation;
                                    rotation.Y = (rotation.Y + delta) % 360f;
                                    sticker.rotation = rotation;
                                }
                            }
                        }
                    }
                    else // ZUp or ZDown
                    {
                        if (this.type == Rotation.Type.ZUp) // if z up the delta is reversed
                        {
                            delta = -delta;
                        }
                        for (int i = 0; i < RubiksCube.Cubes; i++) // For each cube (x) 
                        {
                            for (int j = 0; j < RubiksCube.Cubes; j++) // For each cube (y)
                            {
                                // index fixes z for a ZUp or ZDown turn.
                                Cube cube = rubiksCube.cubes[i, j, this.index]; // Get the cube
                                Vector3 rotation = cube.rotation;
                                rotation.Z = (rotation.Z + delta) % 360f; // Update rotation
                                cube.rotation = rotation;
                                foreach (Sticker sticker in cube.stickers) // For each sticker
                                {
                                    rotation = sticker.rotation;
                                    rotation.Z = (rotation.Z + delta) % 360f;
                                    sticker.rotation = rotation;
                                }
                            }
                        }
                    }
                // progress counts in degrees while delta was radians; after this add, the end
                // check below fires on the step that reaches 90.
                this.progress += step; // Add the step to the progress
                if (!this.CanRotate) // If rotation is finished
                {
                    // The finishing click is tied to the same flag as the rotate sound, and only
                    // for an unlinked rotation.
                    if (!this.Chained && this.playRotateSound)
                    {
                        SoundProxy.PlaySound("click"); // play sound
                    }
                    // Sticker tables are remapped once, at the end of the turn, so mid-animation
                    // angles never change which StickerSide owns a sticker.
                    this.UpdateStickers(rubiksCube); // Update the positions of the stickers (for next rotation)
                }
            }
            else // Otherwise
            {
                // Once this link is done, each further Apply call is handed to the next link, so
                // the caller can keep calling Apply on the head until IsComplete is true.
                if (this.Chained) // If Chained
                {
                    this.next.Apply(rubiksCube); // Do the next action
                }
            }
        }
        /// <summary>
        /// Updates the stickers positions 
        /// </summary>
        /// <param name="rubiksCube"></param>
        private void UpdateStickers(RubiksCube rubiksCube)
        {
            // The axis group picks which four faces exchange rows or columns.
            if (this.type == Rotation.Type.Up || this.type == Rotation.Type.Down)
            {
                this.UpdateStickersUpDown(rubiksCube);
            }
            else
                if (this.type == Rotation.Type.Left || this.type == Rotation.Type.Right)
                {
                    this.UpdateStickersLeftRight(rubiksCube);
                }
                else if (this.type == Rotation.Type.ZUp || this.type == Rotation.Type.ZDown)
                {
                    this.UpdateStickersZUpDown(rubiksCube);
                }
            // Runs after every table is rewritten, so Reset sees the new layout.
            rubiksCube.Reset();
        }
        /// <summary>
        /// Updates the sticker details on z axis.
        /// </summary>
        /// <param name="rubiksCube"></param>
        private void UpdateStickersZUpDown(RubiksCube rubiksCube)
        {
            // Saved first because Left is overwritten before its old column is needed; GetColumn
            // returns a new array, so later writes leave tmp unchanged.
            Sticker[] tmp = rubiksCube.stickerSides[StickerSide.Type.Left].GetColumn(this.index);
            // ZUp moves Left's column to Top, Top's row to Right, Right's column to Bottom and
            // Bottom's row to Left, reversing order on the Top-to-Right and Bottom-to-Left moves.
            if (this.type == Rotation.Type.ZUp)
            {
                // An outer slice also turns the whole face it touches: index 0 turns Back, index 2
                // turns Front.
                if (this.index == 0)
                {
                    this.RotateStickersClockwise(rubiksCube.stickerSides[StickerSide.Type.Back]);
                }
                if (this.index == 2)
                {
                    this.RotateStickersClockwise(rubiksCube.stickerSides[StickerSide.Type.Front]);
                }
                rubiksCube.stickerSides[StickerSide.Type.Left].SetColumn(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Bottom].GetRow(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Bottom].SetRow(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Right].GetColumn(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Right].SetColumn(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Top].GetRow(this.index)));

                // Closes the cycle with the saved column, since Left already holds its new
                // stickers.
                rubiksCube.stickerSides[StickerSide.Type.Top].SetRow(this.index, tmp);
            }
            else
            {
                // ZDown runs the cycle the other way: Top to Left, Right to Top reversed, Bottom
                // to Right, Left to Bottom reversed, and turns the touching face anticlockwise.
                if (this.index == 0)
                {
                    this.RotateStickersAnticlockwise(rubiksCube.stickerSides[StickerSide.Type.Back]);
                }
                if (this.index == 2)
                {
                    this.RotateStickersAnticlockwise(rubiksCube.stickerSides[StickerSide.Type.Front]);
                }
                rubiksCube.stickerSides[StickerSide.Type.Left].SetColumn(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Top].GetRow(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Top].SetRow(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Right].GetColumn(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Right].SetColumn(this.index, 
                    rubiksCube.stickerSides[StickerSide.Type.Bottom].GetRow(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Bottom].SetRow(this.index,
                    this.FlipStickers(tmp));
            }

        }
        /// <summary>
        /// Updates the sticker details on x axis
        /// </summary>
        /// <param name="rubiksCube"></param>
        private void UpdateStickersLeftRight(RubiksCube rubiksCube)
        {
            // The Left/Right cycle runs over Front, Right, Back and Left rows; Front's row is
            // saved because it is written first.
            Sticker[] tmp = rubiksCube.stickerSides[StickerSide.Type.Front].GetRow(this.index);
            // Left moves Right's row to Front reversed, Back's to Right, Left's to Back reversed
            // and the old Front row to Left; index 0 turns Bottom and 2 turns Top anticlockwise.
            if (this.type == Rotation.Type.Left)
            {
                if (this.index == 0)
                {
                    this.RotateStickersAnticlockwise(rubiksCube.stickerSides[StickerSide.Type.Bottom]);
                }
                if (this.index == 2)
                {
                    this.RotateStickersAnticlockwise(rubiksCube.stickerSides[StickerSide.Type.Top]);
                }
                rubiksCube.stickerSides[StickerSide.Type.Front].SetRow(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Right].GetRow(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Right].SetRow(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Back].GetRow(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Back].SetRow(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Left].GetRow(this.index)));

                rubiksCube.stickerSides[StickerSide.Type.Left].SetRow(this.index, tmp);
            }
            else
            {
                // Right does the reverse cycle and turns the touching face clockwise.
                if (this.index == 0)
                {
                    this.RotateStickersClockwise(rubiksCube.stickerSides[StickerSide.Type.Bottom]);
                }
                if (this.index == 2)
                {
                    this.RotateStickersClockwise(rubiksCube.stickerSides[StickerSide.Type.Top]);
                }
                rubiksCube.stickerSides[StickerSide.Type.Front].SetRow(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Left].GetRow(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Left].SetRow(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Back].GetRow(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Back].SetRow(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Right].GetRow(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Right].SetRow(this.index,
                    this.FlipStickers(tmp));
            }
        }
        /// <summary>
        /// Updates the sticker details on y axis
        /// </summary>
        /// <param name="rubiksCube"></param>
        private void UpdateStickersUpDown(RubiksCube rubiksCube)
        {
            // The Up/Down cycle runs over Front, Bottom, Back and Top columns; Front's column is
            // saved because it is written first.
            Sticker[] tmp = rubiksCube.stickerSides[StickerSide.Type.Front].GetColumn(this.index);
            // Up moves Bottom's column to Front, Back's to Bottom reversed, Top's to Back and the
            // old Front column to Top reversed; index 0 turns Left and 2 turns Right
            // anticlockwise.
            if (this.type == Rotation.Type.Up)
            {
                if (this.index == 0)
                {
                    this.RotateStickersAnticlockwise(rubiksCube.stickerSides[StickerSide.Type.Left]);
                }
                if (this.index == 2)
                {
                    this.RotateStickersAnticlockwise(rubiksCube.stickerSides[StickerSide.Type.Right]);
                }
                rubiksCube.stickerSides[StickerSide.Type.Front].SetColumn(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Bottom].GetColumn(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Bottom].SetColumn(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Back].GetColumn(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Back].SetColumn(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Top].GetColumn(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Top].SetColumn(this.index, 
                    this.FlipStickers(tmp));
            }
            else
            {
                // Down is the reverse cycle and turns the touching face clockwise.
                if (this.index == 0)
                {
                    this.RotateStickersClockwise(rubiksCube.stickerSides[StickerSide.Type.Left]);
                }
                if (this.index == 2)
                {
                    this.RotateStickersClockwise(rubiksCube.stickerSides[StickerSide.Type.Right]);
                }
                rubiksCube.stickerSides[StickerSide.Type.Front].SetColumn(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Top].GetColumn(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Top].SetColumn(this.index,
                    rubiksCube.stickerSides[StickerSide.Type.Back].GetColumn(this.index));
                rubiksCube.stickerSides[StickerSide.Type.Back].SetColumn(this.index,
                    this.FlipStickers(rubiksCube.stickerSides[StickerSide.Type.Bottom].GetColumn(this.index)));
                rubiksCube.stickerSides[StickerSide.Type.Bottom].SetColumn(this.index, tmp);
            }
        }
        /// <summary>
        /// Reverses the order of the stickers
        /// </summary>
        /// <param name="stickers"></param>
        /// <returns></returns>
        private Sticker[] FlipStickers(Sticker[] stickers)
        {
            // Builds a new array rather than reversing in place, so the caller's array, which may
            // be the saved tmp, keeps its order; e.g. [a, b, c] becomes [c, b, a].
            Sticker[] tmp = new Sticker[RubiksCube.Cubes];
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                tmp[i] = stickers[RubiksCube.Cubes - 1 - i];
            }
            return tmp;
        }
        /// <summary>
        /// rotates a side clockwise
        /// </summary>
        /// <param name="side"></param>
        private void RotateStickersClockwise(StickerSide side)
        {
            // The grid is copied first because the loop below overwrites cells it still has to
            // read.
            Sticker[,] tmpSide = new Sticker[RubiksCube.Cubes, RubiksCube.Cubes];
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                for (int j = 0; j < RubiksCube.Cubes; j++)
                {
                    tmpSide[j, i] = side.stickers[j][i];
                }
            }
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                for (int j = RubiksCube.Cubes - 1; j > -1; j--)
                {
                    for (int k = 0; k < RubiksCube.Cubes; k++)
                    {
                        // new[j][k] takes old[Cubes - 1 - k][j]; with 3 per side, new[0][0] gets
                        // old[2][0] and new[0][2] gets old[0][0].
                        side.stickers[j][k] = tmpSide[(RubiksCube.Cubes - 1) - k, j];
                    }
                }
            }

        }
        /// <summary>
        /// Rotate a side anticlockwise
        /// </summary>
        /// <param name="side"></param>
        private void RotateStickersAnticlockwise(StickerSide side)
        {
            // Works on a copy for the same reason as the clockwise turn, and exactly undoes it.
            Sticker[,] tmpSide = new Sticker[RubiksCube.Cubes, RubiksCube.Cubes];
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                for (int j = 0; j < RubiksCube.Cubes; j++)
                {
                    tmpSide[j, i] = side.stickers[j][i];
                }
            }
            for (int i = RubiksCube.Cubes - 1; i > -1; i--)
            {
                for (int j = 0; j < RubiksCube.Cubes; j++)
                {
                    // new[Cubes - 1 - j][i] takes old[i][j]; with 3 per side, new[2][0] gets
                    // old[0][0] and new[0][0] gets old[0][2].
                    side.stickers[(RubiksCube.Cubes - 1) - j][i] = tmpSide[i, j];
                }
            }
        }
        /// <summary>
        /// Determains whether a rotation is the opposite of another.
        /// E.g RotationLeftRow(1) is the opposite of RotationRightRow(1)
        /// This is needed when scrambling since the scramble wont work otherwise
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Opposite(Rotation other)
        {
            bool opposite = false;
            // Only turns of the same slice can cancel; e.g. Left on slice 1 and Right on slice 1
            // are opposite, Left 1 and Right 2 are not, and two turns of the same type never are.
            if (other.index == this.index)
            {
                if ((this.type == Rotation.Type.Left && other.type == Rotation.Type.Right) ||
                    (this.type == Rotation.Type.Right && other.type == Rotation.Type.Left) ||
                    (this.type == Rotation.Type.Down && other.type == Rotation.Type.Up) ||
                    (this.type == Rotation.Type.Up && other.type == Rotation.Type.Down) ||
                    (this.type == Rotation.Type.ZUp && other.type == Rotation.Type.ZDown) ||
                    (this.type == Rotation.Type.ZDown && other.type == Rotation.Type.ZUp))
                {
                    opposite = true;
                }
            }
            return opposite;
        }
        #endregion

        #region Rotation.Type Enumeration

        /// <summary>
        /// Types come in pairs on one axis: Left/Right, Up/Down, ZUp/ZDown.
        /// </summary>
        public enum Type
        {
            Left,
            Right,
            Up,
            Down,
            ZUp,
            ZDown
        }
        #endregion
    }
}
