namespace RubiksCube
{
    /// <summary>
    /// Describes a highlight. Usually stopping and starting the sound.
    /// </summary>
    public interface IHighlight
    {
        /// <summary>
        /// Apply highlight.
        /// </summary>
        void Apply();

        /// <summary>
        /// Cancel highlighting.
        /// </summary>
        void Cancel();
    }
}
