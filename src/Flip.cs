/*
 * Turns the whole cube by building one Rotation of the same type for each layer index from 0 to
 * RubiksCube.Cubes - 1, all muted and all advanced together on each Apply call. Completion is read
 * from the first layer's rotation alone.
 */
using System;

namespace RubiksCube
{
    /// <summary>
    /// <p>Implements a full flip animation on the cube.</p>
    /// </summary>
    public sealed class Flip
    {
        private readonly Rotation[] rotations = new Rotation[RubiksCube.Cubes];

        public Flip(Rotation.Type type)
        {
            for (int twist = 0; twist < rotations.Length; twist++)
            {
                rotations[twist] = new Rotation(type,twist);
                rotations[twist].playRotateSound = false;
            }
        }

        public bool IsComplete
        {
            get
            {
                return rotations[0].IsComplete;
            }
        }

        public void Apply(RubiksCube cube)
        {
            if (!this.IsComplete)
            {
                foreach (Rotation r in rotations)
                {
                    r.Apply(cube);
                }
            }
        }

        public static Flip NullFlip;

        static Flip()
        {
            Flip.NullFlip = new Flip(Rotation.Type.Down);
            // Swapping in Rotation.Null as the first layer makes NullFlip's IsComplete report
            // whatever Rotation.Null reports.
            Flip.NullFlip.rotations[0] = Rotation.Null;
        }
    }
}
