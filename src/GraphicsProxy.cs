/*
 * Draws game objects either through BasicEffect default lighting or through a non-photorealistic
 * path that uses custom effect techniques and a full-screen post-process. All state is static: the
 * device, a sprite batch, the post-process effect and two render targets built by Init. A
 * non-photorealistic frame runs BeginNRR to clear and bind the targets, then DrawNonRealistic for
 * each object to render its normal/depth and shaded passes, then EndNRR to return to the back
 * buffer and combine them with edge detection and/or sketch shading as the current preset chooses.
 * Models must have their effects swapped by ChangeEffectUsedByModel before the NPR path can draw
 * them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube
{
    /// <summary>
    /// Has no instance state, so all callers share one device, one pair of render targets and one
    /// active preset.
    /// </summary>
    public sealed class GraphicsProxy
    {
        /// <summary>
        /// Index into NonPhotoRealisticSettings.PresetSettings; Settings re-reads it on every
        /// access, so each flag check sees the current preset.
        /// </summary>
        private static int settingsIndex = 0;

        #region Core

        private static GraphicsDeviceManager graphics; 
        private static GraphicsDevice device;

        private static Effect postprocessEffect;

        private static Texture2D sketchTexture;
        private static Vector2 sketchJitter;
        private static TimeSpan timeToNextJitter;

        /// <summary>
        /// Created with the back buffer's size, format and multisampling at Init time; the scene
        /// target feeds the post-process and the normal/depth target feeds edge detection.
        /// </summary>
        private static RenderTarget2D sceneRenderTarget;
        private static RenderTarget2D normalDepthRenderTarget;

        private static SpriteBatch spriteBatch;

        private static NonPhotoRealisticSettings Settings
        {
            get
            {
                return NonPhotoRealisticSettings.PresetSettings[settingsIndex];
            }
        }

        #endregion

        #region Instantiation

        /// <summary>
        /// Must run before any drawing. The back buffer size is read only here, so if the back
        /// buffer changes size the targets keep the old size until Reset and Init run again.
        /// </summary>
        public static void Init(GraphicsDeviceManager graphics, ContentManager content)
        {
            GraphicsProxy.graphics = graphics;
            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;
            device = graphics.GraphicsDevice;

            spriteBatch = new SpriteBatch(device);

            // Load postprocess effect.
            postprocessEffect = content.Load<Effect>(@"Fx\PostprocessEffect");

            // Create render targets.
            PresentationParameters pp = graphics.GraphicsDevice.PresentationParameters;

            sceneRenderTarget = new RenderTarget2D(graphics.GraphicsDevice,
                                                            pp.BackBufferWidth,
                                                            pp.BackBufferHeight, 1, pp.BackBufferFormat,
                                      pp.MultiSampleType, pp.MultiSampleQuality);

            normalDepthRenderTarget = new RenderTarget2D(graphics.GraphicsDevice,
                                                                  pp.BackBufferWidth,
                                                                  pp.BackBufferHeight, 1, pp.BackBufferFormat,
                                            pp.MultiSampleType, pp.MultiSampleQuality);
        }

        /// <summary>
        /// Only Init creates the targets again, so Init has to follow before the next NPR frame;
        /// the null checks make a second call harmless.
        /// </summary>
        public static void Reset()
        {
            if (sceneRenderTarget != null)
            {
                sceneRenderTarget.Dispose();
                sceneRenderTarget = null;
            }

            if (normalDepthRenderTarget != null)
            {
                normalDepthRenderTarget.Dispose();
                normalDepthRenderTarget = null;
            }
        }

        /// <summary>
        /// Replaces each mesh part's effect with a clone of replacementEffect that carries over the
        /// old texture and texture flag. The mapping spans all meshes, so an old effect shared by
        /// several parts gets a single clone. The old effects must be BasicEffect because the loop
        /// casts to it; afterwards the model no longer holds BasicEffects, so the standard draw
        /// methods, which cast the same way, cannot draw it.
        /// </summary>
        public static void ChangeEffectUsedByModel(Model model, Effect replacementEffect)
        {
            Dictionary<Effect, Effect> effectMapping = new Dictionary<Effect, Effect>();

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect oldEffect in mesh.Effects)
                {
                    if (!effectMapping.ContainsKey(oldEffect))
                    {
                        Effect newEffect = replacementEffect.Clone(replacementEffect.GraphicsDevice);
                        newEffect.Parameters["Texture"].SetValue(oldEffect.Texture);
                        newEffect.Parameters["TextureEnabled"].SetValue(oldEffect.TextureEnabled);
                        effectMapping.Add(oldEffect, newEffect);
                    }
                }

                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    meshPart.Effect = effectMapping[meshPart.Effect];
                }
            }
        }

        /// <summary>
        /// Each effect must expose the named technique plus World, View, Projection and
        /// DiffuseColor; the color goes in as a Vector4, alpha included. Blending and alpha test
        /// are switched off and depth testing on, so each pass writes opaque pixels with correct
        /// occlusion.
        /// </summary>
        private static void DrawGameObject(GameObject obj, Matrix world, Matrix view, Matrix projection,
                                string effectTechniqueName)
        {
            RenderState rs = graphics.GraphicsDevice.RenderState;
            rs.AlphaBlendEnable = false;
            rs.AlphaTestEnable = false;
            rs.DepthBufferEnable = true;

            // Look up the bone transform matrices.
            Matrix[] transforms = new Matrix[obj.model.Bones.Count];
            obj.model.CopyAbsoluteBoneTransformsTo(transforms);

            // Draw the model.
            foreach (ModelMesh mesh in obj.model.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    currentEffect.CurrentTechnique = currentEffect.Techniques[effectTechniqueName];

                    // Set matrices and other parameters.
                    currentEffect.Parameters["World"].SetValue(world);
                    currentEffect.Parameters["View"].SetValue(view);
                    currentEffect.Parameters["Projection"].SetValue(projection);
                    currentEffect.Parameters["DiffuseColor"].SetValue(obj.color.ToVector4());
                }

                mesh.Draw();
            }
        }

        /// <summary>
        /// World is orientation (yaw from Y, pitch from X, roll from Z), then scale, then
        /// translation, then rotation. With XNA's row vectors the rotation comes after translation,
        /// so it turns the object about the world origin: position (2,0,0) with rotation.Y of π/2
        /// ends near (0,0,-2), while orientation only turns it in place.
        /// </summary>
        public static void DrawNonRealistic(GameObject obj, Matrix view, Matrix projection)
        {
            Matrix world = Matrix.CreateFromYawPitchRoll(obj.orientation.Y, obj.orientation.X, obj.orientation.Z)
                                    * Matrix.CreateScale(obj.scale)
                                        * Matrix.CreateTranslation(obj.position);

            world *= Matrix.CreateFromYawPitchRoll(obj.rotation.Y, obj.rotation.X, obj.rotation.Z);
            DrawNonRealistic(obj, world, view, projection);
        }

        /// <summary>
        /// Must run between BeginNRR and EndNRR, which bind and later read the targets it draws
        /// into. Without edge detection it draws once into whatever is bound: the scene target when
        /// sketching, otherwise the back buffer.
        /// </summary>
        private static void DrawNonRealistic(GameObject obj, Matrix world, Matrix view, Matrix projection)
        {
            RenderState rs = graphics.GraphicsDevice.RenderState;
            rs.AlphaBlendEnable = false;
            rs.AlphaTestEnable = false;
            rs.DepthBufferEnable = true;

            // With edge detection on, the normal/depth pass draws into its own target, which the
            // edge detector samples, and the shaded pass then draws into the scene target.
            if (Settings.EnableEdgeDetect)
            {
                device.SetRenderTarget(0, normalDepthRenderTarget);
                DrawGameObject(obj, world, view, projection, "NormalDepth");
                device.SetRenderTarget(0, sceneRenderTarget);
            }

            string effectTechniqueName = Settings.EnableToonShading ? "Toon" : "Lambert";
            DrawGameObject(obj, world, view, projection, effectTechniqueName);
        }

        /// <summary>
        /// Starts the NPR frame. Scene drawing goes into sceneRenderTarget when edge detection or
        /// sketch is on, since the post-process reads it; otherwise it goes straight to the back
        /// buffer.
        /// </summary>
        public static void BeginNRR()
        {
            if (Settings.EnableEdgeDetect)
            {
                // Cleared once per frame so every object's NormalDepth pass accumulates into the
                // same image.
                device.SetRenderTarget(0, normalDepthRenderTarget);
                device.Clear(Color.Black);
            }
            if (Settings.EnableEdgeDetect || Settings.EnableSketch)
            {
                // Binding the scene target last leaves it current for the first DrawNonRealistic
                // call.
                device.SetRenderTarget(0, sceneRenderTarget);
                device.Clear(Color.Black);
            }
        }

        /// <summary>
        /// The back buffer is rebound first because the post-process reads the scene target as a
        /// texture while drawing to the screen. With neither effect on, the scene is already in the
        /// back buffer and nothing is done.
        /// </summary>
        public static void EndNRR()
        {
            if (Settings.EnableEdgeDetect || Settings.EnableSketch)
            {
                device.SetRenderTarget(0, null);
                ApplyPostprocess();
            }
        }

        /// <summary>
        /// The post-process sprite batch runs with SaveStateMode.None and leaves its own render
        /// states behind, so 3D drawing after it may need this to restore culling, depth and
        /// blending.
        /// </summary>
        public static void ResetDefaults()
        {
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
            graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            graphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
        }

        #endregion

        #region NPR

        /// <summary>
        /// Technique follows the two flags: edge detection with sketch gives EdgeDetectColorSketch
        /// or EdgeDetectMonoSketch by SketchInColor, edge detection alone gives EdgeDetect, and
        /// sketch alone gives ColorSketch or MonoSketch. Its only caller, EndNRR, requires at least
        /// one flag, so the last branch always has sketching on.
        /// </summary>
        private static void ApplyPostprocess()
        {
            EffectParameterCollection eps = postprocessEffect.Parameters;

            if (Settings.EnableSketch)
            {
                eps["SketchThreshold"].SetValue(Settings.SketchThreshold);
                eps["SketchBrightness"].SetValue(Settings.SketchBrightness);
                eps["SketchJitter"].SetValue(sketchJitter);
                eps["SketchTexture"].SetValue(sketchTexture);
            }

            string technique;

            if(Settings.EnableEdgeDetect)
            {
                eps["EdgeWidth"].SetValue(Settings.EdgeWidth);
                eps["EdgeIntensity"].SetValue(Settings.EdgeIntensity);

                Vector2 screenResolution = new Vector2(
                    sceneRenderTarget.Width, sceneRenderTarget.Height);

                eps["ScreenResolution"].SetValue(screenResolution);

                // Reads back, as a texture, everything the NormalDepth passes wrote this frame.
                Texture2D normalDepth = normalDepthRenderTarget.GetTexture();
                eps["NormalDepthTexture"].SetValue(normalDepth);

                if(Settings.EnableSketch)
                {
                    if (Settings.SketchInColor)
                        technique = "EdgeDetectColorSketch";
                    else
                        technique = "EdgeDetectMonoSketch";
                }
                else
                {
                    technique = "EdgeDetect";
                }
            }
            else
            {
                technique = Settings.SketchInColor ? "ColorSketch" : "MonoSketch";
            } 

            postprocessEffect.CurrentTechnique = postprocessEffect.Techniques[technique];

            // Immediate mode makes the sprite draw run inside the effect pass rather than at End,
            // and SpriteBlendMode.None copies scene pixels without blending.
            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            postprocessEffect.Begin();
            // The immediate sprite batch sets its own shader at Begin, so the effect pass that
            // begins after it replaces that pixel shader for the full-screen draw.
            postprocessEffect.CurrentTechnique.Passes[0].Begin();
            spriteBatch.Draw(sceneRenderTarget.GetTexture(), Vector2.Zero, Color.White);
            spriteBatch.End();
            postprocessEffect.CurrentTechnique.Passes[0].End();
            postprocessEffect.End();
        }

        #endregion

        #region Standard rendering
        /// <summary>
        /// Dawns a game object with a world matrix.
        /// </summary>
        /// <param name="obj">Game object to draw.</param>
        /// <param name="world">World matrix.</param>
        /// <param name="cameraViewMatrix">Camera view matrix.</param>
        /// <param name="cameraProjectionMatrix">Camera projection matrix.</param>
        private static void DrawGameObject(GameObject obj, Matrix world,
            Matrix cameraViewMatrix, Matrix cameraProjectionMatrix)
        {
            // Effect settings persist between draws, so lighting is enabled each call and the
            // texture is set or cleared; otherwise one object's texture would carry over to the
            // next object drawn with the same model.
            Model model = obj.model;

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect currentEffect in mesh.Effects)
                {
                    currentEffect.EnableDefaultLighting();
                    currentEffect.PreferPerPixelLighting = true;
                    currentEffect.World = world;
                    currentEffect.Projection = cameraProjectionMatrix;
                    currentEffect.View = cameraViewMatrix;
                    currentEffect.DiffuseColor = obj.color.ToVector3();

                    if (obj.texture != null)
                    {
                        currentEffect.Texture = obj.texture;
                        currentEffect.TextureEnabled = true;
                    }
                    else
                    {
                        currentEffect.TextureEnabled = false;
                        currentEffect.Texture = null;
                    }
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Dawns a game object.
        /// </summary>
        /// <param name="cameraViewMatrix">Camera view matrix.</param>
        /// <param name="cameraProjectionMatrix">Camera projection matrix.</param>
        /// <param name="gameObject">Game object to draw.</param>
        public static void DrawGameObject(GameObject gameObject, Matrix cameraViewMatrix, Matrix cameraProjectionMatrix)
        {
            // World is composed as in the public DrawNonRealistic overload, with rotation applied
            // about the world origin.
            Model model = gameObject.model;

            // Draw the model. 
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect currentEffect in mesh.Effects)
                {
                    currentEffect.EnableDefaultLighting();
                    currentEffect.PreferPerPixelLighting = true;
                    currentEffect.World =               Matrix.CreateFromYawPitchRoll(gameObject.orientation.Y, gameObject.orientation.X, gameObject.orientation.Z)
                                        * Matrix.CreateScale(gameObject.scale)
                                            * Matrix.CreateTranslation(gameObject.position);
                    currentEffect.World *= Matrix.CreateFromYawPitchRoll(gameObject.rotation.Y, gameObject.rotation.X, gameObject.rotation.Z);
                    currentEffect.Projection = cameraProjectionMatrix;
                    currentEffect.View = cameraViewMatrix;
                    currentEffect.DiffuseColor = gameObject.color.ToVector3();

                    if (gameObject.texture != null)
                    {
                        currentEffect.Texture = gameObject.texture;
                        currentEffect.TextureEnabled = true;
                    }
                    else
                    {
                        currentEffect.TextureEnabled = false;
                        currentEffect.Texture = null;
                    }
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Dawns a gome object.
        /// </summary>
        /// <param name="gameObject">Game object to draw.</param>
        /// <param name="position">Position vector.</param>
        /// <param name="scale">Scale vector.</param>
        /// <param name="cameraViewMatrix">Camera view matrix.</param>
        public static void DrawGameObject(GameObject gameObject, Vector3 position, Vector3 scale, Matrix cameraViewMatrix)
        {
            // Uses only the Z orientation and takes position and scale from the arguments;
            // Projection and texture stay as the effect last had them.
            Model model = gameObject.model;

            // Draw the model. 
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect currentEffect in mesh.Effects)
                {
                    currentEffect.EnableDefaultLighting();
                    currentEffect.PreferPerPixelLighting = true;
                    currentEffect.View = cameraViewMatrix;
                    currentEffect.World =
                                                Matrix.CreateRotationZ(gameObject.orientation.Z)
                                               * Matrix.CreateScale(scale)
                                                * Matrix.CreateTranslation(position);

                    currentEffect.DiffuseColor = gameObject.color.ToVector3();
                }

                mesh.Draw();
            }
        }
        #endregion

        /// <summary>
        /// Roll from orientation.Z, then the given scale and position, with no extra rotation term.
        /// </summary>
        internal static void DrawNonRealistic(GameObject obj, Vector3 position, Vector3 scale, Matrix view, Matrix projection)
        {
            // create world matrix
            Matrix world =               Matrix.CreateRotationZ(obj.orientation.Z)
                                * Matrix.CreateScale(scale)
                                    * Matrix.CreateTranslation(position);

            DrawNonRealistic(obj, world, view, projection);
        }

        internal static void DrawGameObject(GameObject obj, Vector3 position, Vector3 scale, Matrix view, Matrix projection)
        {
            Matrix world =               Matrix.CreateRotationZ(obj.orientation.Z)
                                * Matrix.CreateScale(scale)
                                    * Matrix.CreateTranslation(position);

            DrawGameObject(obj, world, view, projection);
        }
    }
}
