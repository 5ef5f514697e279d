namespace RubiksCube
{
    /// <summary>
    /// Represents a direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Describes a direction pointing up.
        /// </summary>
        Up = 0,

        /// <summary>
        /// Describes a direction pointing down.
        /// </summary>
        Down = 1,

        /// <summary>
        /// Describes a direction pointing left.
        /// </summary>
        Left = 2,

        /// <summary>
        /// Describes a direction pointing right.
        /// </summary>
        Right = 3,


        /// <summary>
        /// Describes a direction backward.
        /// </summary>
        Back = 4,

        /// <summary>
        /// Describes a direction forward.
        /// </summary>
        Forth = 5
    }
}
