namespace RubiksCube
{
    /// <summary>
    /// Settings of the non-photorealistic rendering: toon shading, edge detection and sketching.
    /// </summary>
    public sealed class NonPhotoRealisticSettings
    {
        public bool EnableToonShading;
        public bool EnableEdgeDetect;
        public float EdgeWidth;
        public float EdgeIntensity;
        public bool EnableSketch;
        public bool SketchInColor;
        public float SketchThreshold;
        public float SketchBrightness;

        /// <summary>
        /// The one preset: toon shading with outlined edges, no sketch.
        /// </summary>
        public static readonly NonPhotoRealisticSettings[] PresetSettings =
        {
            new NonPhotoRealisticSettings()
            {
                EnableToonShading = true,
                EnableEdgeDetect = true,
                EdgeWidth = 1,
                EdgeIntensity = 1
            }
        };
    }
}
