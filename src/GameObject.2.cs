using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube
{
    public sealed class GameObject
    {
        public Vector3 position;
        public Vector3 rotation;
        /// <summary>
        /// Applied between orientation and translation when building the world matrix.
        /// </summary>
        public Vector3 scale;
        public Vector3 orientation;
        public string modelResource;
        public string textureResource;

        public Model model;
        public Texture2D texture;

        public Color color;
    }
}
