namespace RubiksCube {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// Implements thank you ui
	/// </summary>
	public sealed class ThankYouDialog : Dialog {
		/// <summary>
		/// Resource for thank you dialog.
		/// </summary>
		private static string ThankYouNote = "thankyou";

		/// <summary>
		/// Construct thank you dialog 
		/// </summary>
		public ThankYouDialog( GraphicsDeviceManager graphics )
			: base( graphics, ThankYouNote ) {
			// The dialog is marked transparent, and Load sets the background size to zero after
			// the base load, so only the dialog's own artwork shows.
			Transparent = true;
		}

		/// <summary>
		/// Load the ThankYou
		/// </summary>
		public override void Load( ContentManager content ) {
			base.Load( content );
			font = content.Load<SpriteFont>("Fonts\\Old");
			back.Width = 0;
			back.Height = 0;
		}

		/// <summary>
		/// Draw the thank you dialog
		/// </summary>
		public override void Draw() {
			base.Draw();
			spriteBatch.Begin();
			// The player name is drawn with a trailing comma at a fixed offset from the dialog,
			// matching where the greeting sits on the "thankyou" artwork.
			spriteBatch.DrawString( font, string.Format( "{0},", BaseState.PlayerTagName ), new Vector2( Position.X + 208, Position.Y + 58 ), Color.DarkBlue );
			spriteBatch.End();
		}

		/// <summary>
		/// Thank you dialog can be closed with any key.
		/// </summary>
		protected override bool ShouldClose( Dialog.UserAction action ) {
			// Any action closes the dialog, so the PC and Xbox input handlers have nothing left to
			// do.
			return true;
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
