using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RubiksCube
{
    /// <summary>
    /// <p>Most default/abstract implementation for <see cref="GameObject"/></p>
    /// </summary>
    public class DefaultGameObject : GameObject
    {
        /// <summary>
        /// Convenience base for objects that need no per-frame logic of their own.
        /// </summary>
        public DefaultGameObject(Model model) : base(model){}

        /// <summary>
        /// Intentionally empty, so subclasses only override Update when they animate.
        /// </summary>
        public override void Update(GameTime time)
        {
            
        }
    }
}
