using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace RubiksCube {
	/// <summary>
	/// Provides Awards and Scores ui
	/// </summary>
	public class AwardsDialog:Dialog {
		private Awards awards = Awards.Instance;

		/// <summary>
		/// AwardsDialog resource
		/// </summary>
		private static readonly string AwardsResource = "scoresmenu";

		/// <summary>
		/// Font used for displying Awards and Scores
		/// </summary>
		private SpriteFont tinyFont;

		/// <summary>
		/// Awards symbols
		/// </summary>
		private Texture2D[] awardImages;

		/// <summary>
		/// Text displaying Guest as default player
		/// </summary>
		private Texture2D guestImage;

		/// <summary>
		/// Text for name of player
		/// </summary>
		private Texture2D playerImage;

		public AwardsDialog(GraphicsDeviceManager graphics): base(graphics, AwardsResource) {
		}

		/// <summary>
		/// Load the dialog
		/// </summary>
		/// <param name="content">Asset manager</param>
		public override void Load( ContentManager content ) {
			base.Load( content );
			awardImages = Awards.LoadImages( content );
			tinyFont = content.Load<SpriteFont>("Fonts\\Tiny");
			font = content.Load<SpriteFont>( "Fonts\\Smaller" );
			// guestImage is never assigned before this point, so playerImage stays null here.
			// Update keeps falling back to the guest image.
			playerImage = guestImage;
		}

		/// <summary>
		/// Show the AwardsDialog
		/// </summary>
		public override void Show() {
			base.Show();
			// The awards are reloaded for the current player every time the dialog opens,
			// replacing the shared instance the dialog started with.
			awards = StorageProxy.LoadAwards( BaseState.PlayerTagName );
			StorageProxy.LoadScore( BaseState.PlayerTagName );
		}

		/// <summary>
		/// Update the AwardsDialog
		/// </summary>
		/// <param name="gameTime">Game time</param>
		public override void Update( GameTime gameTime ) {
			base.Update( gameTime );
			if( playerImage == null ) {
				playerImage = guestImage;
			}
		}

		/// <summary>
		/// Draw the Dialog
		/// </summary>
		public override void Draw() {
			base.Draw();
			DrawAwards();
			DrawTimes();
		}

		/// <summary>
		/// Draw Time Records
		/// </summary>
		private void DrawTimes() {
			int i = 0;
			Vector2 loc = Position;
			loc.Y += 270;
			loc.X += 60;
			Color color = new Color(64, 64, 128);
			foreach( HiScore.Entry entry in HiScore.Instance.entries ) {
				spriteBatch.Begin();
				if( entry.IsNew ) {
					// New entries are drawn only on odd seconds, so they blink, while older
					// entries stay steady. Rows are 41 pixels apart.
					if( ( DateTime.Now.Second + 1 ) % 2 == 0 ) {
						spriteBatch.DrawString( font, string.Format( "{0}. {1}", i + 1, entry.ToString() ), loc, color );
					}
				}
				else {
					spriteBatch.DrawString( font, string.Format( "{0}. {1}", i + 1, entry.ToString() ), loc, color );
				}
				loc.Y += 41;
				spriteBatch.End();
				i++;
			}
		}

		/// <summary>
		/// Draw awards arranged in a row
		/// </summary>
		private void DrawAwards() {
			// Nothing is drawn unless the first award has been earned, even if later awards have
			// been.
			if( awards[0].Awarded == true ) {
				int width = 95;
				int height = 150;
				// The first slot centre is at 150/2 + 95 - 10 = 160 pixels. Each slot then moves
				// 150 pixels right, whether or not that award is shown.
				int loc = height / 2 + width - 10;
				spriteBatch.Begin( SpriteBlendMode.AlphaBlend );
				for( int i = 0; i < Awards.MaxAwards; i++ ) {
					if( awards[i].Awarded ) {
						if( awards[i].IsNew ) {
							if( ( DateTime.Now.Second + 1 ) % 2 == 0 ) {
								spriteBatch.Draw( awardImages[i], new Vector2( Position.X + loc-awardImages[i].Width/2, Position.Y + 75 ), Color.White );
								spriteBatch.DrawString( tinyFont, awards[i].Name, new Vector2( Position.X + loc - tinyFont.MeasureString( awards[i].Name ).X / 2, Position.Y + 190 ), new Color( 0, 0, 0 ) );							
							}
						}
						else {
							spriteBatch.Draw( awardImages[i], new Vector2( Position.X + loc-awardImages[i].Width/2, Position.Y + 75 ), Color.White );
							spriteBatch.DrawString( tinyFont, awards[i].Name, new Vector2( Position.X + loc - tinyFont.MeasureString( awards[i].Name ).X / 2, Position.Y + 190 ), new Color( 0, 0, 0 ) );
						}
					}
					loc += height;
				}
				spriteBatch.End();
			}
		}

		/// <summary>
		/// Draw user
		/// </summary>
		private void DrawUser() {
			spriteBatch.Begin();
			spriteBatch.Draw( playerImage, new Vector2( Position.X + Width / 2 - playerImage.Width / 2, Position.Y + 40 ), Color.White );
			spriteBatch.DrawString( tinyFont, BaseState.PlayerTagName, new Vector2( Position.X + Width / 2 - tinyFont.MeasureString( BaseState.PlayerTagName ).X / 2, Position.Y + 110 ), Color.DarkRed );
			spriteBatch.End();
		}

		/// <summary>
		/// Close this dialog when any key pressed
		/// </summary>
		/// <param name="action">User action</param>
		/// <returns>True, any key is acceptable</returns>
		protected override bool ShouldClose( Dialog.UserAction action ) {
			return true;
		}

		/// <summary>
		/// Hide ui
		/// </summary>
		public override void Hide() {
			base.Hide();
			// Closing the dialog clears the "new" flags, so scores and awards blink only on the
			// first showing. The flags are cleared on Awards.Instance, not on the copy that Show
			// loaded.
			foreach( HiScore.Entry entry in HiScore.Instance.entries ) {
				entry.IsNew = false;
			}
			foreach( Award award in Awards.Instance.awards ) {
				award.IsNew = false;
			}
		}

		/// <summary>
		/// Handle user inputs from PC
		/// </summary>
		protected override void HandlePCInputs() {
		}

		/// <summary>
		/// Handle user inputs from X-Box
		/// </summary>
		protected override void HandleXBoxInputs() {
		}
	}
}
