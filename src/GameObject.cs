using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    /// <summary>
    /// Base class for any game object that is visible in the game.
    /// </summary>
    public abstract partial class GameObject
    {
        /// <summary>
        /// 3D model to use during rendering.
        /// </summary>
        internal Model model;

        /// <summary>
        /// <p>Texture to assign to the model.</p>
        /// </summary>
        [XmlIgnore]
        public Texture2D texture;

        /// <summary>
        /// <p>Absolute position in 3D space (x,y,z).</p>
        /// </summary>
        public Vector3 position = Vector3.Zero;

        /// <summary>
        /// <p>Absolute orientation in 3D space (x,y,z).</p>
        /// </summary>
        public Vector3 orientation = Vector3.Zero;

        /// <summary>
        /// <p>Relative rotation around the coordinates (x,y,z).</p>
        /// </summary>
        public Vector3 rotation = Vector3.Zero;

        /// <summary>
        /// <p>Scale for rendering.</p>
        /// </summary>
        public float scale = 1;

        /// <summary>
        /// <p>Base color when rendering.</p>
        /// </summary>
        public Color color = Color.Black;

        /// <summary>
        /// Generic constructor for a game object.
        /// </summary>
        /// <param name="model">Model to use when rendering.</param>
        public GameObject(Model model)
        {
            // Model can be null: the parameterless Sticker constructor passes null, and
            // GameSave.Apply sets the model afterwards.
            this.model = model;
        }

        /// <summary>
        /// Method for game object updates.
        /// </summary>
        /// <param name="time">Time elapsed between updates.</param>
        public abstract void Update(GameTime time);
    }
}
