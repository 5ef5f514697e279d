namespace RubiksCube
{
    /// <summary>
    /// Game wide constants.
    /// </summary>
    public sealed class Constants
    {
        /// <summary>
        /// Camera distances are negative: the nearest zoom is the largest value.
        /// </summary>
        public const float CameraMinZoom = -250f;
        public const float CameraMaxZoom = -50f;
    }
}
