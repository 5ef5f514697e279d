/*
 * Keeps one face's stickers as a grid of references indexed [column][row], creates them with the
 * preset colour for that face, and places each onto the cube it belongs to. Rotation rearranges
 * faces through GetRow, SetRow, GetColumn and SetColumn, which copy references in and out of the
 * grid, so a sticker object moves between faces while keeping its colour. Attach must run after
 * the cube's cubes array is filled, since it adds each sticker to a cube on that face, and
 * IsUniform reports whether the stickers on the face all match.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace RubiksCube
{
    public sealed class StickerSide
    {
        /// <summary>
        /// Small distance by which Attach shifts each sticker off its face's plane.
        /// </summary>
        private static readonly float StickerOffset = 0.01f;
        #region Members
        /// <summary>
        /// Sticker Side information
        /// </summary>
        public Sticker[][] stickers = StickerSide.EmptySide;
        /// <summary>
        /// Decides the colour chosen in the constructor and where Attach places the stickers.
        /// </summary>
        public StickerSide.Type type;
        /// <summary>
        /// Model handed to every sticker this side creates.
        /// </summary>
        internal Model stickerModel;
        #endregion
        #region Properties
        /// <summary>
        /// Walks the grid column by column, comparing each sticker with the one visited just before
        /// it through Sticker.Equals, and returns false at the first mismatch; a grid still full of
        /// nulls, as the parameterless constructor leaves it, never makes a comparison and yields
        /// true.
        /// </summary>
        public bool IsUniform
        {
            get
            {
                bool uniform = true;
                Sticker current = null;
                for (int i = 0; i < this.stickers.Length; i++)
                {
                    for (int j = 0; j < this.stickers[i].Length; j++)
                    {
                        if (current != null)
                        {
                            //check the current sticker is equal to the previous one
                            uniform = this.stickers[i][j].Equals(current);
                        }
                        current = this.stickers[i][j];
                        if (!uniform)
                        {
                            return false;
                        }
                    }
                }
                return uniform;
            }
        }
        /// <summary>
        /// Each get builds a new jagged array of nulls, Cubes by Cubes, so the field initializer
        /// gives every StickerSide its own grid.
        /// </summary>
        public static Sticker[][] EmptySide
        {
            get
            {
                Sticker[][] side = new Sticker[RubiksCube.Cubes][];
                for (int i = 0; i < side.Length; i++)
                {
                    side[i] = new Sticker[RubiksCube.Cubes];
                }
                return side;
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Leaves type at its default, Front, and the grid full of nulls.
        /// </summary>
        public StickerSide()
        {
        }


        /// <summary>
        /// The field initializer has already built the grid, so the loops below only fill it.
        /// </summary>
        public StickerSide(StickerSide.Type type, Model stickerModel)
        {
            this.type = type;
            this.stickerModel = stickerModel;
            // Front takes none of the switch cases, so it keeps this lavender colour and the
            // "White" name.
            Color bgColor = Color.Lavender;
            string colorName = "White";

            // Value must be a MainOptions.Preset; each side's colour then comes from that preset's
            // table.
            MainOptions.Preset p = (MainOptions.Preset)MainOptions.Instance[MainOptions.ColorPresetOption].Value;

            switch (type)
            {
                case Type.Back:
                    bgColor = MainOptions.presets[p][type];
                    colorName = "Orange";
                    break;
                case Type.Top:
                    bgColor = MainOptions.presets[p][type];
                    colorName = "Red";
                    break;
                case Type.Bottom:
                    bgColor = MainOptions.presets[p][type];
                    colorName = "Blue";
                    break;
                case Type.Right:
                    bgColor = MainOptions.presets[p][type];
                    colorName = "Green";
                    break;
                case Type.Left:
                    bgColor = MainOptions.presets[p][type];
                    colorName = "Yellow";
                    break;
                default:
                    break;
            }
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                for (int j = 0; j < RubiksCube.Cubes; j++)
                {
                    // Every cell gets its own Sticker, so later equality checks compare distinct
                    // objects.
                    this.stickers[i][j] = new Sticker(stickerModel, colorName);
                    this.stickers[i][j].color = bgColor;
                }
            }
        }
        #endregion
        #region Utility

        /// <summary>
        /// Gets a row of sticker sides
        /// </summary>
        /// <param name="row">The row</param>
        /// <returns>The sticker sides</returns>
        public Sticker[] GetRow(int row)
        {
            // A row takes one sticker from each column; e.g. with 3 per side GetRow(1) returns
            // stickers[0][1], stickers[1][1] and stickers[2][1] in a new array.
            Sticker[] array = new Sticker[RubiksCube.Cubes];
            for (int x = 0; x < RubiksCube.Cubes; x++)
            {
                array[x] = this.stickers[x][row];
            }
            return array;
        }

        /// <summary>
        /// Copies references in, sticker[i] going to column i; the argument must hold at least
        /// Cubes entries.
        /// </summary>
        public void SetRow(int row, Sticker[] sticker)
        {
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                this.stickers[i][row] = sticker[i];
            }
        }

        /// <summary>
        /// A column is the inner array at [col], copied into a new array so later writes to the
        /// grid leave the result untouched.
        /// </summary>
        public Sticker[] GetColumn(int col)
        {
            Sticker[] tmp = new Sticker[RubiksCube.Cubes];
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                tmp[i] = this.stickers[col][i];
            }
            return tmp;
        }

        /// <summary>
        /// Writes into the existing inner array entry by entry, so other holders of that array see
        /// the new stickers.
        /// </summary>
        public void SetColumn(int col, Sticker[] sticker)
        {
            for (int i = 0; i < RubiksCube.Cubes; i++)
            {
                this.stickers[col][i] = sticker[i];
            }
        }
        #endregion
        #region Attaching
        /// <summary>
        /// This is responsible for attaching the sticker sides to the cube
        /// </summary>
        /// <param name="rubiksCube">The Cube</param>
        public void Attach(RubiksCube rubiksCube)
        {
            // Each face maps grid cell [i][j] to a cube on its outer layer: Front z index 2, Back
            // z 0, Top y 2, Bottom y 0, Right x 2, Left x 0.
            Cube[,,] cubes = rubiksCube.cubes;

            switch (this.type)
            {
                case Type.Front:
                    for (int j = 0; j < RubiksCube.Cubes; j++)
                    {
                        for (int i = 0; i < RubiksCube.Cubes; i++)
                        {
                            Sticker sticker = this.stickers[i][j];
                            // Position grows by CubeSize per column along X and per row along Y,
                            // at the Front plane shifted by StickerOffset.
                            sticker.position = new Vector3(RubiksCube.OffsetX + i * RubiksCube.CubeSize,
                                RubiksCube.OffsetY + j * RubiksCube.CubeSize, -RubiksCube.OffsetZ +
                                StickerSide.StickerOffset);
                            cubes[i, j, 2].AddSticker(sticker);
                        }
                    }
                    break;
                case Type.Back:
                    for (int j = 0; j < RubiksCube.Cubes; j++)
                    {
                        for (int i = 0; i < RubiksCube.Cubes; i++)
                        {
                            Sticker sticker = this.stickers[i][j];
                            // Back stickers are turned 180 degrees about X to face the other way;
                            // the Z orientation is kept.
                            sticker.orientation = new Vector3(MathHelper.ToRadians(180f), 0,
                                sticker.orientation.Z);
                            sticker.position = new Vector3(RubiksCube.OffsetX + i * RubiksCube.CubeSize,
                                RubiksCube.OffsetY + j * RubiksCube.CubeSize, RubiksCube.OffsetZ -
                                StickerSide.StickerOffset);
                            cubes[i, j, 0].AddSticker(sticker);
                        }
                    }
                    break;
                case Type.Top:
                    for (int j = 0; j < RubiksCube.Cubes; j++)
                    {
                        for (int i = 0; i < RubiksCube.Cubes; i++)
                        {
                            Sticker sticker = this.stickers[i][j];
                            // Top and Bottom stickers sit half a cube above or below their layer,
                            // with j running along Z; orientation turns them -90 or 90 degrees
                            // about X so they lie flat.
                            sticker.position = new Vector3(RubiksCube.OffsetX + i * RubiksCube.CubeSize,
                                -RubiksCube.OffsetY + (RubiksCube.CubeSize / 2) + StickerSide.StickerOffset,
                                RubiksCube.OffsetZ + j * RubiksCube.CubeSize + RubiksCube.CubeSize / 2);
                            sticker.orientation = new Vector3(MathHelper.ToRadians(-90f), 0,
                                sticker.orientation.Z);
                            cubes[i, 2, j].AddSticker(sticker);
                        }
                    }
                    break;
                case Type.Bottom:
                    for (int j = 0; j < RubiksCube.Cubes; j++)
                    {
                        for (int i = 0; i < RubiksCube.Cubes; i++)
                        {
                            Sticker sticker = this.stickers[i][j];
                            sticker.position = new Vector3(RubiksCube.OffsetX + i * RubiksCube.CubeSize,
                                RubiksCube.OffsetY - (RubiksCube.CubeSize / 2) - StickerSide.StickerOffset,
                                RubiksCube.OffsetZ + j * RubiksCube.CubeSize + RubiksCube.CubeSize / 2);
                            sticker.orientation = new Vector3(MathHelper.ToRadians(90f), 0,
                                sticker.orientation.Z);
                            cubes[i, 0, j].AddSticker(sticker);
                        }
                    }
                    break;
                case Type.Right:
                    for (int j = 0; j < RubiksCube.Cubes; j++)
                    {
                        for (int i = 0; i < RubiksCube.Cubes; i++)
                        {
                            Sticker sticker = this.stickers[i][j];
                            // For Right and Left, the grid's first index runs along Z and the
                            // second along Y; the sticker turns 90 or -90 degrees about Y.
                            sticker.position = new Vector3(-RubiksCube.OffsetX +
                                (RubiksCube.CubeSize / 2) + StickerSide.StickerOffset,
                                RubiksCube.OffsetY + j * RubiksCube.CubeSize,
                                RubiksCube.OffsetZ + i * RubiksCube.CubeSize +
                                RubiksCube.CubeSize / 2);
                            sticker.orientation = new Vector3(0,
                                MathHelper.ToRadians(90f), sticker.orientation.Z);
                            // i is the z index here, matching the position built above.
                            cubes[2, j, i].AddSticker(sticker);
                        }
                    }
                    break;
                case Type.Left:
                    for (int j = 0; j < RubiksCube.Cubes; j++)
                    {
                        for (int i = 0; i < RubiksCube.Cubes; i++)
                        {
                            Sticker sticker = this.stickers[i][j];
                            sticker.position = new Vector3(RubiksCube.OffsetX -
                                (RubiksCube.CubeSize / 2) - StickerSide.StickerOffset,
                                RubiksCube.OffsetY + j * RubiksCube.CubeSize,
                                RubiksCube.OffsetZ + i * RubiksCube.CubeSize +
                                RubiksCube.CubeSize / 2);
                            sticker.orientation = new Vector3(0, MathHelper.ToRadians(-90f),
                                sticker.orientation.Z);
                            cubes[0, j, i].AddSticker(sticker);
                        }
                    }
                    break;
            }
        }
        #endregion
        #region Conversion
        /// <summary>
        /// Gives the face name, e.g. "Top".
        /// </summary>
        public override string ToString()
        {
            return this.type.ToString();
        }
        #endregion
        // - - - - - - - - - - - -
        #region StickerSide.Type enumeration
        /// <summary>
        /// The type
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Front is also the type a parameterless StickerSide gets.
            /// </summary>
            Front,
            Back,
            Top,
            Bottom,
            Left,
            Right
        }
        #endregion
    }
}
