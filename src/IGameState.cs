using Microsoft.Xna.Framework;

namespace RubiksCube
{
    /// <summary>
    /// Represents a game state.
    /// </summary>
    public interface IGameState
    {
        /// <summary>
        /// Get or set a game state that comes before current.
        /// </summary>
        IGameState Previous { get; set; }

        /// <summary>
        /// Get or set a game state that comes after current.
        /// </summary>
        IGameState Next { get; set; }

        /// <summary>
        /// Get a value indicting if state is complete.
        /// </summary>
        bool IsComplete { get; }

        /// <summary>
        /// Get or set a value indicting if state is halted.
        /// </summary>
        bool IsSuspended { get; set; }

        /// <summary>
        /// Adds sub state to this state.
        /// </summary>
        /// <param name="sub">Sub state to add.</param>
        void Add(IGameState sub);

        /// <summary>
        /// Load state content.
        /// </summary>
        void LoadContent();

        /// <summary>
        /// Unload/cleanup state content.
        /// </summary>
        void UnloadContent();

        /// <summary>
        /// Update state.
        /// </summary>
        /// <param name="gameTime">Time spent since last update.</param>
        void Update(GameTime gameTime);

        /// <summary>
        /// Draw state.
        /// </summary>
        /// <param name="gameTime">Time spent since last draw.</param>
        void Draw(GameTime gameTime);
    }
}
