namespace RubiksCube
{
    /// <summary>
    /// Describes a game type.
    /// </summary>
    public enum GameType
    {
        /// <summary>
        /// Recreates a game type.
        /// </summary>
        Recreational = 0,

        /// <summary>
        /// Describes a challange game type.
        /// </summary>
        Challange = 1
    }
}
