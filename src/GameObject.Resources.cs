/*
 * Adds two public string fields, modelResource and textureResource, to the shared GameObject
 * class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube
{
    public partial class GameObject
    {
        public string modelResource;
        public string textureResource;
    }
}
