/*
 * Draws one line of diagnostic text each for a game object, a camera and a viewport into a
 * SpriteBatch, giving each method its own fixed row at y 10, 20 and 30 so all three can be drawn
 * in one frame without overlapping.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RubiksCube
{
    // A class for debugging purposes only
    public sealed class Debugger
    {
        private static Vector2 pos = new Vector2(10, 10);
        private static Vector2 pos2 = new Vector2(10, 20);

        /// <summary>
        /// The batch must already be between Begin and End, as SpriteBatch.DrawString requires; the
        /// object itself is shown through its ToString.
        /// </summary>
        public static void Debug(GameObject obj, SpriteBatch batch, SpriteFont font)
        {
            batch.DrawString(font, string.Format("Object {0} Position {1}", obj, obj.position), Debugger.pos, Color.White);
        }

        public static void Debug(Camera camera, SpriteBatch batch, SpriteFont font)
        {
            // The camera's Distance is the value printed after the "Position" label.
            batch.DrawString(font, String.Format("Camera {0} Position {1} LookAt {2}", camera.Name, camera.Distance, camera.LookAt), Debugger.pos2, Color.White);
        }

        public static void Debug(Viewport viewport, SpriteBatch batch, SpriteFont font)
        {
            batch.DrawString(font, String.Format("Aspect Ration {0}",viewport.AspectRatio), new Vector2(10, 30), Color.White);
        }
    }
}
