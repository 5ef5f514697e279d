using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RubiksCube {
	/// <summary>
	/// Implements the splash screen
	/// </summary>
	public sealed class LogoState : BaseState {
		private Texture2D logo;
		private byte alpha = 2;
		private int inc = 2;
		private bool complete;
		private SpriteBatch spriteBatch;
		private Vector2 position;
		private bool logoPlayed;

		/// <summary>
		/// To suppress guide when in logo state
		/// </summary>
		public override Microsoft.Xna.Framework.GamerServices.GamerPresenceMode PresenceMode {
			get {
				return ( Microsoft.Xna.Framework.GamerServices.GamerPresenceMode )47;
			}
		}

		/// <summary>
		/// Construct logo state
		/// </summary>
		/// <param name="graphics">Graphics device</param>
		/// <param name="content">Content manager</param>
		/// <param name="previous">Previous game state</param>
		/// <param name="next">Next game state</param>
		public LogoState( GraphicsDeviceManager graphics, ContentManager content, IGameState previous, IGameState next )
			: base( graphics, content, previous, next ) {
			this.spriteBatch = new SpriteBatch( graphics.GraphicsDevice );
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
			logo = content.Load<Texture2D>( "Textures\\logo" );
			// The logo is centred using integer division, so an odd remainder of up to one pixel
			// goes to the top-left side.
			position = new Vector2( graphics.GraphicsDevice.Viewport.Width / 2 - logo.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - logo.Height / 2 );
		}

		/// <summary>
		/// Unload all assets
		/// </summary>
		public override void UnloadContent() {
			content.Unload();
		}

		/// <summary>Set logoPlay field to true when sound has been played.</summary>
		private void PlaySound() {
			// The sound plays once per state instance, even though Update calls this on every
			// frame.
			if( !logoPlayed ) {
				SoundProxy.PlaySound( "logo" );
				logoPlayed = true;
			}
		}

		/// <summary>Update the Game loop</summary>
		/// <param name="gameTime">Game time</param>
		public override void Update( GameTime gameTime ) {
			if( !IsSuspended ) {
				PlaySound();
				// The alpha rises by 2 per frame from 2. Once it passes 250 the step turns to -2,
				// and it falls until it drops below 2, which ends the splash: 2 → 252 → back down
				// to 0.
				if( alpha < 2 ) {
					complete = true;
				}
				if( alpha > 250 ) {
					inc = -inc;
				}
				// The addition is unchecked so a byte overflow wraps instead of throwing. The turn
				// at 250 keeps the value from going past 254.
				alpha = unchecked( ( byte )( alpha + inc ) );
			}
		}

		/// <summary>Draws LogoState</summary>
		/// <param name="gameTime">Game time</param>
		public override void Draw( GameTime gameTime ) {
			spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
			spriteBatch.Draw( logo, position, null, new Color( 255, 255, 255, alpha ) );
			spriteBatch.End();
		}
	}
}
