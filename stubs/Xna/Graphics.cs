// Stand-in for the XNA Framework 3.1: the graphics device, its display modes, colours, textures,
// fonts and the sprite batch. Nothing is drawn: what a frame's sprite batches draw is kept in
// StandIn.Screen. Only the members that the game calls are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Numerics = System.Numerics;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color
    }

    public enum MultiSampleType
    {
        None
    }

    public enum ShaderProfile
    {
        PS_2_0
    }

    public enum CullMode
    {
        CullCounterClockwiseFace
    }

    public enum SpriteBlendMode
    {
        None,
        AlphaBlend
    }

    public enum SpriteSortMode
    {
        Deferred,
        Immediate
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public enum SpriteEffects
    {
        None
    }

    /// <summary>
    /// A colour of four bytes.
    /// </summary>
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(byte r, byte g, byte b)
            : this(r, g, b, 255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public byte R
        {
            get { return this.r; }
            set { this.r = value; }
        }

        public byte G
        {
            get { return this.g; }
            set { this.g = value; }
        }

        public byte B
        {
            get { return this.b; }
            set { this.b = value; }
        }

        public byte A
        {
            get { return this.a; }
            set { this.a = value; }
        }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color DarkBlue { get { return new Color(0, 0, 139); } }
        public static Color DarkGray { get { return new Color(169, 169, 169); } }
        public static Color DarkRed { get { return new Color(139, 0, 0); } }
        public static Color Gold { get { return new Color(255, 215, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Lavender { get { return new Color(230, 230, 250); } }
        public static Color LightBlue { get { return new Color(173, 216, 230); } }
        public static Color LightGray { get { return new Color(211, 211, 211); } }
        public static Color LightGreen { get { return new Color(144, 238, 144); } }
        public static Color LightSalmon { get { return new Color(255, 160, 122); } }
        public static Color LightYellow { get { return new Color(255, 255, 224); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color Pink { get { return new Color(255, 192, 203); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }

        public static Color Lerp(Color value1, Color value2, float amount)
        {
            Numerics.Vector4 lerp = Numerics.Vector4.Lerp(value1.ToNumerics(), value2.ToNumerics(), amount);
            return new Color((byte)Math.Round(lerp.X), (byte)Math.Round(lerp.Y), (byte)Math.Round(lerp.Z),
                (byte)Math.Round(lerp.W));
        }

        public Vector3 ToVector3()
        {
            return new Vector3(this.r / 255f, this.g / 255f, this.b / 255f);
        }

        public Vector4 ToVector4()
        {
            return new Vector4(this.r / 255f, this.g / 255f, this.b / 255f, this.a / 255f);
        }

        /// <summary>
        /// The name of the colour where it has one, else its bytes.
        /// </summary>
        public override string ToString()
        {
            // XNA prints the bytes for every colour. Here a colour equal to a named one prints by
            // that name, which is what DrawString puts on StandIn.Screen. A colour with no name,
            // or with an alpha other than 255, falls through to the bytes.
            foreach (PropertyInfo named in typeof(Color).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (named.GetValue(null, null).Equals(this))
                {
                    return named.Name;
                }
            }
            return string.Format("{{R:{0} G:{1} B:{2} A:{3}}}", this.r, this.g, this.b, this.a);
        }

        private Numerics.Vector4 ToNumerics()
        {
            return new Numerics.Vector4(this.r, this.g, this.b, this.a);
        }
    }

    public sealed class PresentationParameters
    {
        internal PresentationParameters()
        {
            this.BackBufferFormat = SurfaceFormat.Color;
        }

        public int BackBufferWidth { get; set; }

        public int BackBufferHeight { get; set; }

        public SurfaceFormat BackBufferFormat { get; set; }

        public MultiSampleType MultiSampleType { get; set; }

        public int MultiSampleQuality { get; set; }

        public int FullScreenRefreshRateInHz { get; set; }

        public bool IsFullScreen { get; set; }
    }

    public sealed class DisplayMode
    {
        private readonly int width;
        private readonly int height;

        internal DisplayMode(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return this.width; }
        }

        public int Height
        {
            get { return this.height; }
        }

        public SurfaceFormat Format
        {
            // Fixed values: every mode reports the Color format and 60 Hz. XNA reports each mode's
            // own format and refresh rate.
            get { return SurfaceFormat.Color; }
        }

        public int RefreshRate
        {
            get { return 60; }
        }
    }

    public sealed class DisplayModeCollection : ReadOnlyCollection<DisplayMode>
    {
        internal DisplayModeCollection(IList<DisplayMode> modes)
            : base(modes)
        {
        }
    }

    /// <summary>
    /// The one adapter: it lists 1920x1080 and 1280x720, and shows 1920x1080.
    /// </summary>
    public sealed class GraphicsAdapter
    {
        private static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        private readonly DisplayModeCollection supportedDisplayModes = new DisplayModeCollection(
            new DisplayMode[] { new DisplayMode(1920, 1080), new DisplayMode(1280, 720) });

        private GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter
        {
            get { return defaultAdapter; }
        }

        public DisplayModeCollection SupportedDisplayModes
        {
            get { return this.supportedDisplayModes; }
        }

        public DisplayMode CurrentDisplayMode
        {
            get { return this.supportedDisplayModes[0]; }
        }
    }

    /// <summary>
    /// The part of the back buffer drawn to, with the projections between it and 3D space.
    /// </summary>
    public struct Viewport
    {
        private readonly int width;
        private readonly int height;

        internal Viewport(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return this.width; }
        }

        public int Height
        {
            get { return this.height; }
        }

        public float AspectRatio
        {
            get { return (float)this.width / this.height; }
        }

        /// <summary>
        /// The inner 80% that every television shows.
        /// </summary>
        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(this.width / 10, this.height / 10, this.width * 8 / 10, this.height * 8 / 10); }
        }

        /// <summary>
        /// Screen position of a point in space: x and y in pixels, z the depth from 0 to 1.
        /// </summary>
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Vector3 clip = Transform(source, (world * view * projection).m);
            return new Vector3((clip.X + 1) * 0.5f * this.width, (1 - clip.Y) * 0.5f * this.height, clip.Z);
        }

        /// <summary>
        /// The point in space that <see cref="Project"/> takes to a screen position.
        /// </summary>
        public Vector3 Unproject(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Numerics.Matrix4x4 inverse;
            Numerics.Matrix4x4.Invert((world * view * projection).m, out inverse);
            Vector3 clip = new Vector3(source.X / this.width * 2 - 1, 1 - source.Y / this.height * 2, source.Z);
            return Transform(clip, inverse);
        }

        private static Vector3 Transform(Vector3 position, Numerics.Matrix4x4 matrix)
        {
            Numerics.Vector4 result = Numerics.Vector4.Transform(new Numerics.Vector4(position.ToNumerics(), 1), matrix);
            return new Vector3(result.X / result.W, result.Y / result.W, result.Z / result.W);
        }
    }

    /// <summary>
    /// Render states: set and kept, with no effect.
    /// </summary>
    public sealed class RenderState
    {
        internal RenderState()
        {
        }

        public bool AlphaBlendEnable { get; set; }

        public bool AlphaTestEnable { get; set; }

        public bool DepthBufferEnable { get; set; }

        public bool DepthBufferWriteEnable { get; set; }

        public CullMode CullMode { get; set; }
    }

    /// <summary>
    /// The device, made by <see cref="GraphicsDeviceManager.ApplyChanges"/>.
    /// </summary>
    public sealed class GraphicsDevice
    {
        private readonly PresentationParameters presentationParameters;
        private readonly RenderState renderState = new RenderState();

        internal GraphicsDevice(PresentationParameters presentationParameters)
        {
            this.presentationParameters = presentationParameters;
        }

        public PresentationParameters PresentationParameters
        {
            get { return this.presentationParameters; }
        }

        public Viewport Viewport
        {
            // Built from the back-buffer size on each read, with no setter. In XNA the viewport
            // can be set and has a position and depth range. Project and Unproject assume position
            // 0,0 and depths 0 to 1.
            get { return new Viewport(this.presentationParameters.BackBufferWidth, this.presentationParameters.BackBufferHeight); }
        }

        public RenderState RenderState
        {
            get { return this.renderState; }
        }

        /// <summary>
        /// Does nothing, and leaves StandIn.Screen alone; Game.Tick empties that before each Draw.
        /// XNA fills the render target with the colour.
        /// </summary>
        public void Clear(Color color)
        {
        }

        /// <summary>
        /// Ignored, so later drawing still lands on StandIn.Screen. XNA redirects drawing to the
        /// target.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
        }
    }

    public abstract class Texture
    {
    }

    /// <summary>
    /// A texture of a size; one that the content loader made keeps its asset name.
    /// </summary>
    public class Texture2D : Texture
    {
        internal readonly string name;
        private readonly int width;
        private readonly int height;

        internal Texture2D(string name, int width, int height)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return this.width; }
        }

        public int Height
        {
            get { return this.height; }
        }
    }

    public sealed class RenderTarget2D : IDisposable
    {
        private readonly Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels,
            SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
        {
            // The texture has no asset name, so drawing it adds nothing to StandIn.Screen. XNA's
            // GetTexture gives what was rendered into the target.
            this.texture = new Texture2D(null, width, height);
        }

        public int Width
        {
            get { return this.texture.Width; }
        }

        public int Height
        {
            get { return this.texture.Height; }
        }

        public Texture2D GetTexture()
        {
            return this.texture;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A font of a size: a string is half the size wide for each character and the size high.
    /// </summary>
    public sealed class SpriteFont
    {
        private readonly float size;

        internal SpriteFont(float size)
        {
            this.size = size;
        }

        public Vector2 MeasureString(string text)
        {
            return new Vector2(text.Length * this.size / 2, this.size);
        }
    }

    /// <summary>
    /// Draws nothing: each texture with an asset name and each string goes to
    /// <see cref="StandIn.Screen"/>.
    /// </summary>
    public sealed class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        public void Begin()
        {
        }

        public void Begin(SpriteBlendMode blendMode)
        {
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Record(texture);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Record(texture);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Record(texture);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Record(texture);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            // Only the text and its colour are kept. Font and position are ignored, so two strings
            // at different places look the same in StandIn.Screen. XNA draws the glyphs at the
            // position.
            StandIn.Screen.Add(string.Format("\"{0}\" {1}", text, color));
        }

        public void End()
        {
        }

        private static void Record(Texture2D texture)
        {
            // Textures with no asset name, such as render-target textures, leave no trace.
            // Position, source rectangle and tint are ignored for every texture.
            if (texture.name != null)
            {
                StandIn.Screen.Add(string.Format("[{0}]", texture.name));
            }
        }
    }
}
