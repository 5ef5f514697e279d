/*
 * Tests of the cube model: whole turns, the sides a single turn disturbs, the camera's facing and
 * the scramble generator. Every cube is built after Driver.FirstOptions has reset the shared
 * option statics, using content from a game that is never run. A helper drives each turn to
 * completion by calling Apply until IsComplete. The sticker layout is then compared as the list of
 * sticker objects in grid order, by reference, so the tests check where each sticker sits rather
 * than its colour.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace RubiksCube.Tests
{
    public class CubeTests
    {
        /// <summary>
        /// Each turn type is paired with the type that undoes it on the same layer. The first test
        /// turns by a key and then by its value and expects no net change, so both directions of
        /// every pair are listed.
        /// </summary>
        private static readonly Dictionary<Rotation.Type, Rotation.Type> Opposites = new Dictionary<Rotation.Type, Rotation.Type>()
        {
            { Rotation.Type.Left, Rotation.Type.Right }, { Rotation.Type.Right, Rotation.Type.Left },
            { Rotation.Type.Up, Rotation.Type.Down }, { Rotation.Type.Down, Rotation.Type.Up },
            { Rotation.Type.ZUp, Rotation.Type.ZDown }, { Rotation.Type.ZDown, Rotation.Type.ZUp }
        };

        private static RubiksCube NewCube()
        {
            // This resets the option statics first, so a cube built here does not see options that
            // an earlier test changed.
            Driver.FirstOptions();
            return new RubiksCube(Driver.NewContent());
        }

        /// <summary>
        /// A Rotation advances a step on each Apply, so the inner loop finishes a whole turn within
        /// this call. The outer loop runs that many new rotations of the same type and layer, one
        /// after the other.
        /// </summary>
        private static void Turn(RubiksCube cube, Rotation.Type type, int index, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Rotation rotation = new Rotation(type, index);
                while (!rotation.IsComplete)
                {
                    rotation.Apply(cube);
                }
            }
        }

        /// <summary>
        /// Every sticker in the order of the sides' grids.
        /// </summary>
        private static List<Sticker> Slots(RubiksCube cube)
        {
            // Two calls on an unchanged cube walk the sides and their columns in the same order,
            // so the lists line up slot by slot. The elements are the sticker objects themselves,
            // which lets a test see where each one has moved.
            return cube.stickerSides.Values.SelectMany(side => side.stickers).SelectMany(column => column).ToList();
        }

        [Fact]
        public void EachTurnThenItsOppositeAndFourEqualTurnsPutEveryStickerBack()
        {
            RubiksCube cube = NewCube();
            // Two turns on different axes mix the cube first, so the reference layout taken below
            // differs from the one the cube was built with.
            Turn(cube, Rotation.Type.Left, 1, 1);
            Turn(cube, Rotation.Type.ZUp, 0, 1);
            List<Sticker> mixed = Slots(cube);
            foreach (Rotation.Type type in Opposites.Keys)
            {
                // Every layer index from 0 to RubiksCube.Cubes minus one is tried for all six turn
                // types. Each check starts from whatever the previous one left, which must still
                // be the mixed layout.
                for (int index = 0; index < RubiksCube.Cubes; index++)
                {
                    Turn(cube, type, index, 1);
                    Turn(cube, Opposites[type], index, 1);
                    // ReferenceEqualityComparer demands the very same sticker object in each slot,
                    // so two same-coloured stickers that trade places still fail here.
                    Assert.Equal(mixed, Slots(cube), ReferenceEqualityComparer.Instance);
                    // Four turns of one type and layer must come back to the layout of no turn at
                    // all.
                    Turn(cube, type, index, 4);
                    Assert.Equal(mixed, Slots(cube), ReferenceEqualityComparer.Instance);
                }
            }
        }

        /// <summary>
        /// On a new, solved cube, one turn of layer 0 must leave the two sides at the ends of its
        /// axis single-coloured and break the other four. For example, an Up turn keeps Left and
        /// Right uniform.
        /// </summary>
        [Theory]
        [InlineData(Rotation.Type.Up, new StickerSide.Type[] { StickerSide.Type.Left, StickerSide.Type.Right })]
        [InlineData(Rotation.Type.Left, new StickerSide.Type[] { StickerSide.Type.Top, StickerSide.Type.Bottom })]
        [InlineData(Rotation.Type.ZUp, new StickerSide.Type[] { StickerSide.Type.Front, StickerSide.Type.Back })]
        public void ATurnMixesTheFourSidesAroundItsAxisOnly(Rotation.Type type, StickerSide.Type[] ends)
        {
            RubiksCube cube = NewCube();
            Turn(cube, type, 0, 1);
            foreach (StickerSide side in cube.stickerSides.Values)
            {
                Assert.Equal(ends.Contains(side.type), side.IsUniform);
            }
            // Once the turn is complete, every piece's rotation must be back at zero, so no
            // partial turning angle is left on a piece.
            foreach (Cube piece in cube.cubes)
            {
                Assert.Equal(Vector3.Zero, piece.rotation);
            }
        }

        [Fact]
        public void TheCameraLocationFollowsItsAngleAtTheBoundaries()
        {
            GraphicsDeviceManager graphics = new GraphicsDeviceManager(new Game());
            graphics.ApplyChanges();
            Camera camera = new Camera(graphics);
            // Left covers 45 to 135 with both ends included, and Right covers 225 to 315 the same
            // way, while Front lies strictly between 135 and 225. -30 and 360 lie outside 0 to 360
            // and still give Back.
            Dictionary<float, Camera.CameraLocation> locations = new Dictionary<float, Camera.CameraLocation>()
            {
                { 0f, Camera.CameraLocation.Back }, { 44.9f, Camera.CameraLocation.Back },
                { 45f, Camera.CameraLocation.Left }, { 135f, Camera.CameraLocation.Left },
                { 135.1f, Camera.CameraLocation.Front }, { 224.9f, Camera.CameraLocation.Front },
                { 225f, Camera.CameraLocation.Right }, { 315f, Camera.CameraLocation.Right },
                { 315.1f, Camera.CameraLocation.Back }, { -30f, Camera.CameraLocation.Back },
                { 360f, Camera.CameraLocation.Back }
            };
            foreach (KeyValuePair<float, Camera.CameraLocation> location in locations)
            {
                camera.Angle = location.Key;
                Assert.Equal(location.Value, camera.Location);
            }
        }

        [Fact]
        public void TheScrambleNeverUndoesItsPreviousTurn()
        {
            Driver.FirstOptions();
            // Fifty chains are built at Hard difficulty. Each one is followed from its head
            // through next until null, and every turn is checked against the one just before it.
            for (int i = 0; i < 50; i++)
            {
                Rotation previous = RotationFactory.GetRandomRotationChain((int)MainOptions.Difficulty.Hard);
                for (Rotation turn = previous.next; turn != null; turn = turn.next)
                {
                    Assert.False(turn.Opposite(previous));
                    previous = turn;
                }
            }
        }
    }
}
