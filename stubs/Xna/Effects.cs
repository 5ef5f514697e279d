// Stand-in for the XNA Framework 3.1: effects and models. They take their calls and draw nothing;
// an effect's parameters and techniques are looked up by name. Only the members that the game
// calls are here.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameter
    {
        internal EffectParameter()
        {
        }

        public void SetValue(bool value)
        {
        }

        public void SetValue(float value)
        {
        }

        public void SetValue(Vector2 value)
        {
        }

        public void SetValue(Vector4 value)
        {
        }

        public void SetValue(Matrix value)
        {
        }

        public void SetValue(Texture value)
        {
        }
    }

    /// <summary>
    /// An effect's parameters, each made on its first look-up.
    /// </summary>
    public sealed class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection()
        {
        }

        public EffectParameter this[string name]
        {
            get
            {
                // Here any name gives a parameter, made on first use and kept, so a name the
                // effect lacks still takes its values. XNA gives null for a name the effect lacks.
                if (!this.parameters.ContainsKey(name))
                {
                    this.parameters[name] = new EffectParameter();
                }
                return this.parameters[name];
            }
        }
    }

    public sealed class EffectPass
    {
        internal EffectPass()
        {
        }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public sealed class EffectTechnique
    {
        private readonly EffectPass[] passes = new EffectPass[] { new EffectPass() };

        internal EffectTechnique()
        {
        }

        public EffectPass[] Passes
        {
            get { return this.passes; }
        }
    }

    /// <summary>
    /// An effect's techniques, each made on its first look-up.
    /// </summary>
    public sealed class EffectTechniqueCollection
    {
        private readonly Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();

        internal EffectTechniqueCollection()
        {
        }

        public EffectTechnique this[string name]
        {
            get
            {
                // Here any name gives a technique with one pass. XNA gives null for a name the
                // effect lacks, and its techniques have the passes the effect file defines.
                if (!this.techniques.ContainsKey(name))
                {
                    this.techniques[name] = new EffectTechnique();
                }
                return this.techniques[name];
            }
        }
    }

    public class Effect
    {
        private readonly GraphicsDevice graphicsDevice;
        private readonly EffectParameterCollection parameters = new EffectParameterCollection();
        private readonly EffectTechniqueCollection techniques = new EffectTechniqueCollection();

        internal Effect(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return this.graphicsDevice; }
        }

        public EffectParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        public EffectTechniqueCollection Techniques
        {
            get { return this.techniques; }
        }

        /// <summary>
        /// Null until the game sets it. XNA starts it at the effect's first technique.
        /// </summary>
        public EffectTechnique CurrentTechnique { get; set; }

        public Effect Clone(GraphicsDevice device)
        {
            // The clone is a plain Effect with fresh collections and a null CurrentTechnique, so
            // cloning a BasicEffect gives no BasicEffect. XNA's clone copies the effect.
            return new Effect(device);
        }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public sealed class BasicEffect : Effect
    {
        internal BasicEffect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        public Matrix World { get; set; }

        public Matrix View { get; set; }

        public Matrix Projection { get; set; }

        public Vector3 DiffuseColor { get; set; }

        public Texture2D Texture { get; set; }

        public bool TextureEnabled { get; set; }

        public bool PreferPerPixelLighting { get; set; }

        public void EnableDefaultLighting()
        {
        }
    }

    public sealed class ModelMeshPart
    {
        internal ModelMeshPart(Effect effect)
        {
            this.Effect = effect;
        }

        public Effect Effect { get; set; }
    }

    public sealed class ModelMesh
    {
        private readonly List<ModelMeshPart> meshParts = new List<ModelMeshPart>();

        internal ModelMesh(GraphicsDevice graphicsDevice)
        {
            this.meshParts.Add(new ModelMeshPart(new BasicEffect(graphicsDevice)));
        }

        public IEnumerable<ModelMeshPart> MeshParts
        {
            get { return this.meshParts; }
        }

        /// <summary>
        /// The effects of the mesh parts, each once.
        /// </summary>
        public IEnumerable<Effect> Effects
        {
            get
            {
                List<Effect> effects = new List<Effect>();
                foreach (ModelMeshPart part in this.meshParts)
                {
                    if (!effects.Contains(part.Effect))
                    {
                        effects.Add(part.Effect);
                    }
                }
                return effects;
            }
        }

        public void Draw()
        {
        }
    }

    /// <summary>
    /// A model of one bone and one mesh with one part, drawn with a <see cref="BasicEffect"/>.
    /// </summary>
    public sealed class Model
    {
        private readonly List<Matrix> bones = new List<Matrix>();
        private readonly List<ModelMesh> meshes = new List<ModelMesh>();

        internal Model(GraphicsDevice graphicsDevice)
        {
            this.bones.Add(Matrix.Identity);
            this.meshes.Add(new ModelMesh(graphicsDevice));
        }

        public ICollection<Matrix> Bones
        {
            get { return this.bones; }
        }

        public IEnumerable<ModelMesh> Meshes
        {
            get { return this.meshes; }
        }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            // The bone list is copied as it stands. XNA multiplies each bone by its parents'
            // transforms, which gives the same result for the single identity bone here.
            this.bones.CopyTo(destinationBoneTransforms, 0);
        }
    }
}
