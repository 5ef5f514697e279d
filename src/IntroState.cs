using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace RubiksCube {

	/// <summary>
	/// Includes IntroState simulation of Rubiks Cube, animation and UI
	/// </summary>
	public sealed class IntroState : BaseState {
		/// <summary>
		/// Texture for press any key
		/// </summary>
		private Texture2D splash;

		/// <summary>
		/// Texture for glow
		/// </summary>
		private Texture2D glow;

		/// <summary>
		/// Texture for rays
		/// </summary>
		private Texture2D rays;

		/// <summary>
		/// Is Intro state complete ?
		/// </summary>
		private bool complete;

		/// <summary>
		/// SpriteBatch for 2D textures ( splash text and glow in this case )
		/// </summary>
		private SpriteBatch spriteBatch;

		/// <summary>
		/// glow position
		/// </summary>
		private Vector2 position;

		/// <summary>
		/// Splash text position
		/// </summary>
		private Vector2 position2;

		/// <summary>
		/// Continue prompt position
		/// </summary>
		private Vector2 position3;

		/// <summary>
		/// rays position
		/// </summary>
		private Vector2 position4;

		/// <summary>
		/// For sine math
		/// </summary>
		private float alpha;

		/// <summary>
		/// Rotation is randomly generated for Rubiks Cube simulation
		/// </summary>
		private Rotation rotation = Rotation.Null;

		/// <summary>
		/// To apply scaling on glow
		/// </summary>
		private float glowScale = 1f;

		/// <summary>
		/// Incremental value for glow scaling.
		/// </summary>
		private float inc = 0.0001f;

		/// <summary>
		/// Sine wave amplitude ( for camera oscillation )
		/// </summary>
		private float amplitude = 0.1f;

		/// <summary>
		/// Font for message
		/// </summary>
		private SpriteFont font;

		/// <summary>
		/// Use to draw rubiks cube simulation
		/// </summary>
		private RubiksCube rubiksCube;

		/// <summary>
		/// Fixed glow rotation value
		/// </summary>
		private float glowRotation;

		/// <summary>
		/// To suppress guide when in intro state
		/// </summary>
		public override Microsoft.Xna.Framework.GamerServices.GamerPresenceMode PresenceMode {
			get {
				return ( Microsoft.Xna.Framework.GamerServices.GamerPresenceMode )47;
			}
		}

		/// <summary>
		/// Construct Intro state.
		/// </summary>
		/// <param name="graphics">Device Manager</param>
		/// <param name="content">Asset manager</param>
		/// <param name="previous">Previous graphics game state</param>
		/// <param name="next">Next graphics game state</param>
		public IntroState( GraphicsDeviceManager graphics, ContentManager content, IGameState previous, IGameState next )
			: base( graphics, content, previous, next ) {
			spriteBatch = new SpriteBatch( graphics.GraphicsDevice );
			// The distance is scaled in proportion to the viewport height against 480. For
			// example, 480 gives -100 and 720 gives -150. Reset then rebuilds the position and
			// projection for this distance.
			camera.Distance = -100f * ( 1f / ( 480f / graphics.GraphicsDevice.Viewport.Height ) );
			camera.Reset( graphics );
			// The elevation must be set after Reset, because Reset restores the elevation to 10.
			camera.Elevation = 30f;
		}

		/// <summary>
		/// Gets a value indicating whether this State is complete.
		/// </summary>
		public override bool IsComplete {
			get {
				return complete;
			}
		}

		/// <summary>
		/// Load game assets
		/// </summary>
		public override void LoadContent() {
			GraphicsProxy.Init( graphics, content );
			Effect effect = content.Load<Effect>( "Fx\\CartoonEffect" );
			rubiksCube = new RubiksCube( content );
			// In toon mode, one sticker model and one cube model have their effect swapped. The
			// shared models then carry the cartoon effect for every piece.
			if( ( MainOptions.Render )MainOptions.Instance[MainOptions.RenderModeOption].Value == MainOptions.Render.Toon ) {
				GraphicsProxy.ChangeEffectUsedByModel( rubiksCube.stickerSides[StickerSide.Type.Front].stickerModel, effect );
				GraphicsProxy.ChangeEffectUsedByModel( rubiksCube.cubes[0, 0, 0].model, effect );
			}
			rotation = RotationFactory.GetRandomRotationChain( 3 );
			splash = content.Load<Texture2D>("Textures\\splash");
			font = content.Load<SpriteFont>("Fonts\\Large");
			glow = content.Load<Texture2D>("Textures\\glow");
			rays = content.Load<Texture2D>( "Textures\\rays" );
			position2 = new Vector2( graphics.GraphicsDevice.Viewport.Width / 2 - splash.Width / 2, graphics.GraphicsDevice.Viewport.Height / 7 * 4 - splash.Height / 2 );
			Vector2 textlen = font.MeasureString( XBoxContinueString );
			// The prompt is centred under the splash using the Xbox string's width, with a gap of
			// two text heights below it.
			position3 = new Vector2( graphics.GraphicsDevice.Viewport.Width / 2 - (textlen.X)/2  , position2.Y + splash.Height + textlen.Y * 2 );
			position4 = new Vector2( graphics.GraphicsDevice.Viewport.Width / 2 - rays.Width / 2 , graphics.GraphicsDevice.Viewport.Height / 2 - rays.Height / 2 );
		}

		/// <summary>
		/// Unload all assets
		/// </summary>
		public override void UnloadContent() {
			content.Unload();
		}

        /// <summary>
        /// To draw loading screen front end
        /// </summary>
		private void DrawUnrealisticRubiksCube() {
			Cube cube;
			Cube[, ,] cubes = rubiksCube.cubes;
			int i = cubes.GetUpperBound( 0 );
			int j = cubes.GetUpperBound( 1 );
			int k = cubes.GetUpperBound( 2 );
			for( int l = cubes.GetLowerBound( 0 ); l <= i; l++ ) {
				for( int m = cubes.GetLowerBound( 1 ); m <= j; m++ ) {
					for( int n = cubes.GetLowerBound( 2 ); n <= k; n++ ) {
						cube = cubes[l, m, n];
						GraphicsProxy.DrawNonRealistic( cube, camera.ViewMatrix, camera.ProjectionMatrix );
						foreach( Sticker sticker in cube.stickers ) {
							GraphicsProxy.DrawNonRealistic( sticker, camera.ViewMatrix, camera.ProjectionMatrix );
						}
					}
				}
			}
		}

		/// <summary>Update the Game loop</summary>
		/// <param name="gameTime">Game time</param>
		public override void Update( GameTime gameTime ) {
			if( !IsSuspended ) {
				#region Cube rotation
				// A new 3-step scramble is started only when the current chain has finished and
				// the wall-clock second is a multiple of 10. Otherwise the cube stays idle until
				// then.
				if( rotation.IsComplete ) {
					int second = DateTime.Now.Second;
					if( second % 10 == 0 ) {
						rotation = RotationFactory.GetRandomRotationChain( 3 );
					}
				}
				#endregion
				#region Glow calculation
				glowRotation = glowRotation + 0.001f;
				glowScale += inc;
				// The direction flips only when the value has crossed a bound while still moving
				// toward it, which keeps the scale inside roughly 1.0..1.1.
				if( ( glowScale > 1.1f && inc > 0 ) || ( glowScale < 1f && inc < 0 ) ) {
					inc = -inc;
				}
				#endregion
				#region Camera oscillation
				// Phase advances 0.1 degree per frame, wrapping at 360. The pan changes by
				// 0.1·cos(phase), so the camera sways back and forth around its starting angle.
				alpha = ( ( this.alpha + 0.1f ) % 360 );
				camera.Angle = camera.Angle +
							( amplitude * ( float )Math.Cos( MathHelper.ToRadians( alpha ) ) );
				#endregion
				#region Path of progress
				rotation.Apply( rubiksCube );
				#endregion
				// The intro ends only when a player is detected. No timer completes it.
				IdentifyPlayer();
				if( IntroState.playerDetected ) {
					complete = true;
				}
			}
		}

		/// <summary>Draw intro state</summary>
		/// <param name="gameTime">Game time</param>
		public override void Draw( GameTime gameTime ) {
			//Draw Glow
			spriteBatch.Begin( SpriteBlendMode.AlphaBlend );
			// The scale is reset to 1 every frame here, so the growth computed in Update has no
			// effect on how big the glow is drawn.
			glowScale = 1;
			float width = glow.Width * glowScale;
			float height = glow.Height * glowScale;
			position = new Vector2( graphics.GraphicsDevice.Viewport.Width / 2 - width / 2f, graphics.GraphicsDevice.Viewport.Height / 2 - height / 2f );
			// The destination is placed at the texture centre because the rotation origin is the
			// centre. This keeps the rays centred on the screen as they spin.
			Rectangle dest = new Rectangle( ( int )( position4.X + rays.Width / 2 ), ( int )( position4.Y + rays.Height / 2 ), rays.Width, rays.Height );
			byte alpha = Convert.ToByte( 150 );
			if( ( MainOptions.Render )MainOptions.Instance[MainOptions.RenderModeOption].Value == MainOptions.Render.HighRes ) {
				// The rays turn the opposite way to the glow, at the same rate.
				spriteBatch.Draw( rays, dest, null, new Color( 255, 255, 255, alpha ), MathHelper.TwoPi - glowRotation, new Vector2( rays.Width / 2, rays.Height / 2 ), SpriteEffects.None, 1.0f );

				dest = new Rectangle( ( int )( position.X + width / 2 ), ( int )( position.Y + height / 2 ), ( int )width, ( int )height );
				alpha = Convert.ToByte( 100 );
				spriteBatch.Draw( glow, dest, null, new Color( 255, 255, 255, alpha ), glowRotation, new Vector2( glow.Width / 2, glow.Height / 2 ), SpriteEffects.None, 0.0f );
				spriteBatch.End();
				GraphicsProxy.ResetDefaults();
				DrawRubiksCube();
			}
			else {
				// In the non-realistic path, the sprites are drawn inside the BeginNRR/EndNRR
				// bracket, and the outlined cube follows them.
				GraphicsProxy.BeginNRR();
				spriteBatch.Draw( rays, dest, null, new Color( 255, 255, 255, alpha ), MathHelper.TwoPi - glowRotation, new Vector2( rays.Width / 2, rays.Height / 2 ), SpriteEffects.None, 1.0f );
				dest = new Rectangle( ( int )( position.X + width / 2 ), ( int )( position.Y + height / 2 ), ( int )width, ( int )height );
				alpha = Convert.ToByte( 100 );
				spriteBatch.Draw( glow, dest, null, new Color( 255, 255, 255, alpha ), glowRotation, new Vector2( glow.Width / 2, glow.Height / 2 ), SpriteEffects.None, 0.0f );
				spriteBatch.End();
				GraphicsProxy.ResetDefaults();
				DrawUnrealisticRubiksCube();
				GraphicsProxy.EndNRR();
			}
			//Draw Splash Text
			spriteBatch.Begin( SpriteBlendMode.AlphaBlend );
			spriteBatch.Draw( splash, position2, null, Color.White);
			string str = PCContinueString;
			// The Xbox prompt replaces the PC one, so only the Xbox text is ever drawn. The
			// position of the prompt was measured from that same string.
			str = XBoxContinueString;
			int second = DateTime.Now.Second;
			// The prompt shows on even wall-clock seconds, which makes it blink with a one-second
			// period.
			if( second % 2 == 0 ) {
				spriteBatch.DrawString( font, str, position3, Color.White );
			}
			spriteBatch.End();
		}

		/// <summary>
		/// Draws Rubiks Cube by element
		/// </summary>
		private void DrawRubiksCube() {
			Cube cube;
			Cube[, ,] cubes = rubiksCube.cubes;
			int i = cubes.GetUpperBound( 0 );
			int j = cubes.GetUpperBound( 1 );
			int k = cubes.GetUpperBound( 2 );
			for( int l = cubes.GetLowerBound( 0 ); l <= i; l++ ) {
				for( int m = cubes.GetLowerBound( 1 ); m <= j; m++ ) {
					for( int n = cubes.GetLowerBound( 2 ); n <= k; n++ ) {
						cube = cubes[l, m, n];
						GraphicsProxy.DrawGameObject( cube, camera.ViewMatrix, camera.ProjectionMatrix );						//Draw Cube
						foreach( Sticker sticker in cube.stickers ) {
							GraphicsProxy.DrawGameObject( sticker, camera.ViewMatrix, camera.ProjectionMatrix );		//Draw Sticker
						}
					}
				}
			}
		}

		/// <summary>
		/// Press a key for Intro prompt
		/// </summary>
		private static readonly string XBoxContinueString = "Press Start to continue";
		private static readonly string PCContinueString = "Press Enter to continue";
	}
}
