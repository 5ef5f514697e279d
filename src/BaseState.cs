using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RubiksCube
{
	/**
	 * Structure which represents the state of the game. 
	 * Also Acts as a chain of resposibility when handling input.
	 */
	public abstract class BaseState : IGameState
	{
		//Shared by all states.
		protected readonly ContentManager content;
		protected IGameState previous;
		protected IGameState next;

		protected readonly GraphicsDeviceManager graphics;
		protected readonly Camera camera;

		protected readonly List<IGameState> substates = new List<IGameState>();
		private bool suspended;
		/// <summary>
		/// Static, so once any state detects a player every screen shares the same controlling pad.
		/// </summary>
		internal static bool playerDetected = false;
		internal volatile static PlayerIndex controllingPlayer;

		public abstract GamerPresenceMode PresenceMode
		{
			get;
		}

		public abstract bool IsComplete
		{
			get;
		}

		public BaseState (GraphicsDeviceManager graphics, ContentManager content, IGameState previous, IGameState next)
		{
			this.content = content;
			this.previous = previous;
			this.next = next;
			this.graphics = graphics;
			this.camera = new Camera(graphics);

			// Runs from the base constructor before the derived constructor body, so PresenceMode
			// must not rely on fields the subclass sets there.
			SetStatus();
		}
		
		public virtual bool IsSuspended
		{
			get
			{
				return this.suspended;
			}
			set
			{
				this.suspended = value;
			}
		}

		public abstract void LoadContent ();

		public  abstract void Update (GameTime time);

		public  abstract void UnloadContent ();

		public virtual IGameState Previous
		{
			get
			{
				return previous;
			}
			set
			{
				this.previous = value;
			}
		}

		public virtual IGameState Next
		{
			get
			{
				return next;
			}
			set
			{
				this.next = value;
			}
		}

		public  abstract void Draw (GameTime gameTime);

		public void Add(IGameState sub) 
		{
			substates.Add(sub);
		}

		//Allows any one player to take control of the entire game.
		protected void IdentifyPlayer() 
		{
			//Any player will take control at this point, even if a serious of players attempt to take control
			//The controlling player is the first player to push start.
		   	for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
		   	{
				GamePadState gamePadState = GamePad.GetState(index);
			
				if (gamePadState.Buttons.Start == ButtonState.Pressed)
				{
					controllingPlayer = index;
					playerDetected = true;

					// Sign-in is prompted straight after a controller takes over, so the prompt
					// applies to that pad.
					SignIn();
					return;
				}
		   	}
		}

		//A helper to set the player status used for statistics on who is playing, etc
		private void SetStatus() 
		{
			// Null when no profile is signed in on the controlling pad, in which case presence is
			// left unchanged.
			SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];

			if (gamer != null) 
			{
				gamer.Presence.PresenceMode = this.PresenceMode;
			}
		}

		//Shows the player sign in if there is no player signed in. (Required/rec. by microsoft)
		private void SignIn() 
		{
			SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];

			//If the gamer is null, guest will play.
			if (gamer == null) {
				// Asks for a single profile; declining leaves the player as guest.
				Guide.ShowSignIn(1, false);
			}
		}

		//Helps to get the gamer tag, simply used to avoid messy lines.
		public static string PlayerTagName 
		{
			get 
			{
				SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayer];

				// Shown whenever the controlling pad has no signed-in profile.
				string gamertag = "Guest";
				if (gamer != null) 
				{
					gamertag = gamer.Gamertag;
				}

				return gamertag;
			}
		}
	}
}
