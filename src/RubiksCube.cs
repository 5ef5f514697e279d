using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    /// <summary>
    /// <p>The whole puzzle: a 3x3x3 grid of cubes and the six sides of stickers on them.</p>
    /// <p>The cubes' centres lie at -10, 0 and 10 on each axis, so the stickers sit on the faces
    /// 15 from the centre.</p>
    /// </summary>
    public sealed class RubiksCube
    {
        #region Constants

        public const int Cubes = 3;
        public const int CubeSize = 10;
        public const float OffsetX = -CubeSize;
        public const float OffsetY = -CubeSize;
        public const float OffsetZ = -1.5f * CubeSize;

        #endregion

        #region Members

        /// <summary>
        /// The cubes indexed [x, y, z], all sharing one model.
        /// </summary>
        public readonly Cube[, ,] cubes = new Cube[Cubes, Cubes, Cubes];

        /// <summary>
        /// One side for each type, all sharing one sticker model.
        /// </summary>
        public readonly Dictionary<StickerSide.Type, StickerSide> stickerSides =
            new Dictionary<StickerSide.Type, StickerSide>();

        #endregion

        #region Constructor

        public RubiksCube(ContentManager content)
        {
            Model cubeModel = content.Load<Model>(@"Models\cube");
            for (int i = 0; i < Cubes; i++)
            {
                for (int j = 0; j < Cubes; j++)
                {
                    for (int k = 0; k < Cubes; k++)
                    {
                        Cube cube = new Cube(cubeModel);
                        cube.position = new Vector3(OffsetX + i * CubeSize, OffsetY + j * CubeSize,
                            OffsetZ + k * CubeSize + CubeSize / 2);
                        this.cubes[i, j, k] = cube;
                    }
                }
            }

            Model stickerModel = content.Load<Model>(@"Models\sticker");
            foreach (StickerSide.Type type in Util.GetValues<StickerSide.Type>())
            {
                this.stickerSides[type] = new StickerSide(type, stickerModel);
            }
            AttachStickers();
        }

        #endregion

        #region Utility

        /// <summary>
        /// Attaches every side's stickers to the cubes they lie on, anew.
        /// </summary>
        public void AttachStickers()
        {
            foreach (Cube cube in this.cubes)
            {
                cube.stickers.Clear();
            }
            foreach (StickerSide side in this.stickerSides.Values)
            {
                side.Attach(this);
            }
        }

        /// <summary>
        /// Once a turn has moved the stickers between the sides' grids, the turn's rotations are
        /// dropped and the stickers attached where the grids now hold them.
        /// </summary>
        public void Reset()
        {
            foreach (Cube cube in this.cubes)
            {
                cube.rotation = Vector3.Zero;
                foreach (Sticker sticker in cube.stickers)
                {
                    sticker.rotation = Vector3.Zero;
                    sticker.orientation = new Vector3(0, 0, sticker.orientation.Z);
                }
            }
            AttachStickers();
        }

        #endregion
    }
}
