/*
 * Runs one game of solving the cube: it scrambles the cube or restores a saved game, turns
 * keyboard and gamepad input into camera moves, slice turns and whole-cube turns, animates them,
 * and draws the 3D cube, a flat net of its six sides and a timer panel. Update drives each frame.
 * It routes input to the open dialog or to play, advances whichever of the slice rotation and the
 * whole-cube flip is running, and checks for a solved cube after each rotation finishes. Once
 * solved, the camera circles the cube, a high score is stored and the awards dialog is shown.
 * Closing that dialog, or leaving from the game menu, sets IsComplete. UnloadContent saves an
 * unfinished game and releases music and content.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;


namespace RubiksCube
{
    public sealed class PlayState : BaseState, SoundProxy.IMediaListener
    {

        /// <summary>
        /// How far the right thumbstick must move, on either axis, before it counts as a slice
        /// turn; the stick must cross this value between frames to fire again.
        /// </summary>
        private static readonly float Tolerance = 0.5f;

        /// <summary>
        /// Degrees the camera turns per frame while a camera-move input is held; the end-of-game
        /// fly-around uses half of it per frame.
        /// </summary>
        private float cameraAngleIncrement = 2f;
        private SpriteBatch spriteBatch = null;
        private static int MarginX = 20;
        private static int MarginY = MarginX;
        /// <summary>
        /// Selected slice, kept from 0 to RubiksCube.Cubes - 1; it picks the highlighted cube, the
        /// pointer's sticker and which slice FlipSlice turns.
        /// </summary>
        private int index = 0;

        private readonly StopWatch stopWatch = new StopWatch();
        private KeyboardState previousKeyboardState = Keyboard.GetState();
        private GamePadState previousGamePadState =
            GamePad.GetState(BaseState.controllingPlayer);
        /// <summary>
        /// The slice rotation being animated; a chained one is the opening scramble, and the
        /// stopwatch starts only once that chain finishes.
        /// </summary>
        private Rotation currentRotation = Rotation.Null;
        private Camera staticCamera = null;
        private RubiksCube rubiksCube = null;
        private IHighlight highlight = null;
        private Pointer pointer = null;
        private DefaultGameObject space = null;
        private SpriteFont font = null;
        private Song song = null;
        private Award[] awards = new Award[] { };
        /// <summary>
        /// Set when the awards dialog closes or Leave is chosen in the game menu; IsComplete
        /// reports it.
        /// </summary>
        private bool complete = false;
        private DateTime startTime = new DateTime();
        private int moves = 0;
        /// <summary>
        /// Stopwatch reading frozen at the moment the cube is solved, later stored in the
        /// high-score entry.
        /// </summary>
        private long ticks = 0;
        /// <summary>
        /// Makes the end sound play once, on the first fly-around frame.
        /// </summary>
        private bool playEndSound = true;
        private static readonly float FlyAroundMax = 360f;
        /// <summary>
        /// Degrees the camera has turned since the solve; the fly-around ends once this passes
        /// FlyAroundMax.
        /// </summary>
        private float totalFlyAround = 0f;
        private Texture2D timerBack = null;
        /// <summary>
        /// Top-left corner of the timer panel, at the bottom-right of the viewport inset by the
        /// margins; set in LoadContent after InitMargins.
        /// </summary>
        private Vector2 position;

        private Texture2D[] awardImages = null;
        /// <summary>
        /// Songs already loaded, keyed by their position in Tracks, so cycling through the playlist
        /// loads each track once until UnloadContent disposes them.
        /// </summary>
        private Dictionary<int, Song> songs = new Dictionary<int, Song>();
        private static readonly string[] Tracks = new string[] { 
            "track01", "track02", "track03", "track04"
        };

        /// <summary>
        /// Seeded with the current second of the minute, which fixes the track shuffle below.
        /// </summary>
        private static Random random = new Random(DateTime.Now.Second);

        /// <summary>
        /// Shuffles the shared track list once per process with 20 random swaps; a swap may pick
        /// the same slot twice and change nothing. GetRandomTrack then walks this order in turn.
        /// </summary>
        static PlayState()
        {
            int times = 20;
            for (int i = 0; i < times; i++)
            {
                int first = random.Next(Tracks.Length);
                int second = random.Next(Tracks.Length);
                string temp = Tracks[first];
                Tracks[first] = Tracks[second];
                Tracks[second] = temp;
            }
        }

        /// <summary>
        /// Next position in Tracks to play; it wraps back to 0 after the last track.
        /// </summary>
        private volatile int songIndex = 0;

        OptionsDialog gameOptionsDlg = null;
        BasicDialog controlsDlg = null;
        AwardsDialog awardsDlg = null;
        /// <summary>
        /// Set when the fly-around ends so FlyAroundEog stops turning the camera and shows the
        /// scores only once.
        /// </summary>
        bool theEnd = false;
        /// <summary>
        /// The whole-cube turn being animated; it starts as NullFlip, and a new flip or slice turn
        /// is accepted only after both it and currentRotation are complete.
        /// </summary>
        Flip flip = Flip.NullFlip;

        public override GamerPresenceMode PresenceMode
        {
            get
            {
                // Easy is the fallback, so any difficulty other than Medium or Hard reports Easy.
                GamerPresenceMode mode = GamerPresenceMode.DifficultyEasy;
                MainOptions.Difficulty difficulty = (MainOptions.Difficulty)
                    MainOptions.Instance[MainOptions.DifficultyOption].Value;
                switch (difficulty)
                {
                    case MainOptions.Difficulty.Medium:
                        mode = GamerPresenceMode.DifficultyMedium;
                        break;
                    case MainOptions.Difficulty.Hard:
                        mode = GamerPresenceMode.DifficultyHard;
                        break;
                }
                return mode;
            }
        }

        public PlayState(GraphicsDeviceManager graphics, ContentManager content, IGameState previous, IGameState next)
            : base(graphics, content, previous, next)
        {
            // A fixed camera, separate from the player's camera, used only to draw the flat net in
            // DrawOverview, so the net does not move when the player turns the view.
            this.staticCamera = new Camera(graphics, "Overview Camera", -90.0f);
            this.staticCamera.Elevation = 0.0f;
            // Registers for OnTrackStopped so the next track starts when one ends.
            SoundProxy.AddTrackListener(this);
            graphics.DeviceReset += new EventHandler(device_Reset);
        }

        void device_Reset(object sender, EventArgs e)
        {
            // Runs after each device reset and turns depth testing back on, so the 3D cube keeps
            // drawing with correct depth.
            graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
        }

        public override IGameState Next
        {
            get
            {
                // A solved game moves on to the next state; in every other case, leaving returns
                // to the previous one.
                IGameState next = this.next;
                if (false == this.Solved)
                {
                    next = this.previous;
                }
                return next;
            }
        }

        private bool Solved
        {
            get
            {
                // Only checked once the current rotation has finished, so a cube that looks solved
                // partway through a turn does not count. If stickerSides has no sides, the result
                // stays false.
                bool solved = false;
                if (this.currentRotation.IsComplete)
                {
                    foreach (StickerSide side in rubiksCube.stickerSides.Values)
                    {
                        // Every side must be a single color; the loop stops at the first side that
                        // is not.
                        solved = side.IsUniform;
                        if (false == solved) { break; }
                    }
                }
                return solved;
            }
        }

        public override bool IsComplete
        {
            get
            {
                return this.complete;
            }
        }

        private Song GetRandomTrack()
        {
            Song song = null;
            // Loads the track on first use and caches it under its playlist index; later visits to
            // the same index reuse the loaded song.
            if (false == this.songs.ContainsKey(this.songIndex))
            {
                song = this.content.Load<Song>(
                    String.Format(@"Audio\{0}", Tracks[this.songIndex])
                );
                songs[this.songIndex] = song;
            }
            else
            {
                song = this.songs[this.songIndex];
            }
            // Moves to the next track and wraps; with four tracks, playing index 3 sets songIndex
            // back to 0. So the name aside, tracks play in the shuffled order, not at random each
            // call.
            this.songIndex = ++this.songIndex % Tracks.Length;
            return song;
        }

        private Sticker GetIndexSticker()
        {
            // Maps the selected index to the sticker the pointer sits on for the face the camera
            // looks at. Back and Right reverse the first array index, so with three cubes per
            // edge, index 0 seen from Back picks stickers[2][0]. A location outside these four
            // leaves the result null.
            Camera.CameraLocation location = this.camera.Location;
            Sticker sticker = null;
            switch (location)
            {
                case Camera.CameraLocation.Front:
                    sticker = rubiksCube.stickerSides[StickerSide.Type.Front].stickers[this.index][this.index];
                    break;
                case Camera.CameraLocation.Back:
                    sticker = rubiksCube.stickerSides[StickerSide.Type.Back].stickers[RubiksCube.Cubes - 1 - this.index][this.index];
                    break;
                case Camera.CameraLocation.Left:
                    sticker = rubiksCube.stickerSides[StickerSide.Type.Left].stickers[this.index][this.index];
                    break;
                case Camera.CameraLocation.Right:
                    sticker = rubiksCube.stickerSides[StickerSide.Type.Right].stickers[RubiksCube.Cubes - 1 - this.index][this.index];
                    break;
            }
            return sticker;
        }

        private bool InExpertMode
        {
            get
            {
                return (Options.Switch)MainOptions.Instance[MainOptions.ExpertModeOption].Value == Options.Switch.On;
            }
        }

        public override void LoadContent()
        {
            // Resets every per-game field so that a reused PlayState starts a new game cleanly.
            this.theEnd = false;

            // The in-game menu, the controls screen and the awards screen are each built and
            // loaded here, and their Closed events tie them together: controls returns to the
            // menu, and awards ends the state.
            this.gameOptionsDlg = new OptionsDialog(new GameOptions(), graphics, "gamemenu");
            this.gameOptionsDlg.Load(this.content);
            this.gameOptionsDlg.ClosedEvent += new Dialog.Closed(gameOptionsDlg_ClosedEvent);


            this.controlsDlg = new BasicDialog(
                graphics, "controlsxbmenu"
            );
            this.controlsDlg.Load(this.content);
            this.controlsDlg.ClosedEvent += new Dialog.Closed(controlsDlg_ClosedEvent);
            this.awardsDlg = new AwardsDialog(graphics);
            this.awardsDlg.Load(this.content);
            this.awardsDlg.ClosedEvent += new Dialog.Closed(awardsDlg_ClosedEvent);

            GraphicsProxy.Init(this.graphics, this.content);
            SoundProxy.RepeatTrack(false);

            // The stopwatch stays stopped until the scramble chain finishes; Update then starts
            // it.
            this.stopWatch.Stop();
            this.playEndSound = true;
            this.startTime = DateTime.Now;
            this.totalFlyAround = 0f;
            this.index = 0;
            this.moves = 0;
            this.camera.Reset(graphics);
            this.previousKeyboardState = Keyboard.GetState();
            this.previousGamePadState = GamePad.GetState(BaseState.controllingPlayer);
            this.complete = false;
            this.spriteBatch = new SpriteBatch(this.graphics.GraphicsDevice);
            this.font = this.content.Load<SpriteFont>("Fonts\\Smaller");
            this.song = GetRandomTrack();
            SoundProxy.PlayTrack(this.song);
            this.rubiksCube = new RubiksCube(this.content);
            this.space = new DefaultGameObject(
                this.content.Load<Model>(@"Models\sphere")
            );

            Effect effect = this.content.Load<Effect>(@"Fx\CartoonEffect");
            this.space.color = new Color(57, 125, 215);
            this.space.scale = 0.7f;

            // The first highlighted cube, [0,0,2], matches what UpdateHighlight picks for index 0
            // seen from Front.
            this.highlight = new PulsatingHighlight(rubiksCube.cubes[0, 0, 2]);

            this.pointer = new Pointer(this.content.Load<Model>(@"Models\pointer"));

            // In the cartoon render mode, the pointer, the model of cube [0,0,0] and the Front
            // side's sticker model get the cartoon effect.
            if (!RealisticMode)
            {
                GraphicsProxy.ChangeEffectUsedByModel(pointer.model, effect);
                GraphicsProxy.ChangeEffectUsedByModel(rubiksCube.cubes[0, 0, 0].model, effect);
                GraphicsProxy.ChangeEffectUsedByModel(
                    rubiksCube.stickerSides[StickerSide.Type.Front].stickerModel, effect
                );
            }

            this.timerBack = this.content.Load<Texture2D>("Textures\\timer");

            // Must run before position is computed, because the timer panel's corner depends on
            // the margins.
            InitMargins();

            this.position = new Vector2(
                graphics.GraphicsDevice.Viewport.Width - this.timerBack.Width - MarginX,
                graphics.GraphicsDevice.Viewport.Height - this.timerBack.Height - MarginY
            );

            GameSave current = GameSave.Instance;
            // Resuming applies the saved cube and restores moves, difficulty and elapsed ticks,
            // then clears the resume flag so the save is not applied twice. A new game instead
            // starts with a random rotation chain whose size is driven by the difficulty's integer
            // value.
            if (current.resume)
            {
                current.Apply(this.rubiksCube);
                this.currentRotation = Rotation.Null;
                current.resume = false;
                GameSave.Instance = current;
                moves = current.moves;
                MainOptions.Instance[MainOptions.DifficultyOption].Value = current.level;
                this.stopWatch.Ticks = current.ticks;
            }
            else
            {
                MainOptions.Difficulty level = (MainOptions.Difficulty)
                    MainOptions.Instance[MainOptions.DifficultyOption].Value;
                this.currentRotation = RotationFactory.GetRandomRotationChain((int)level);
            }

        }


        void awardsDlg_ClosedEvent(Dialog.UserAction action)
        {
            this.awardsDlg.Hide();
            // Closing the awards screen is the last step of a solved game and ends this state.
            this.complete = true;
        }

        void controlsDlg_ClosedEvent(Dialog.UserAction action)
        {
            this.controlsDlg.Hide();
            // Leaving the controls screen goes back to the in-game menu it was opened from.
            this.gameOptionsDlg.Show();
        }

        void gameOptionsDlg_ClosedEvent(Dialog.UserAction action)
        {
            // The press that closed the menu must not count again in play, where B and Start
            // would open it at once.
            this.previousKeyboardState = Keyboard.GetState();
            this.previousGamePadState = GamePad.GetState(BaseState.controllingPlayer);
            // Selected with Leave ends the state, Resume closes the menu and Help swaps to the
            // controls screen. Any other selected option leaves the menu open, and any other
            // action closes it.
            string selected = gameOptionsDlg.Options[gameOptionsDlg.Selected].Name;
            if (action == Dialog.UserAction.Selected)
            {
                if (selected == GameOptions.LeaveOption)
                {
                    this.complete = true;
                }
                else if (selected == GameOptions.ResumeOption)
                {
                    this.gameOptionsDlg.Hide();
                }
                else if (selected == MainOptions.HelpOption)
                {
                    this.gameOptionsDlg.Hide();
                    this.controlsDlg.Show();
                }
            }
            else
            {
                this.gameOptionsDlg.Hide();
            }
        }

        private void InitMargins()
        {
            Viewport viewport = this.graphics.GraphicsDevice.Viewport;
            // Each margin is half the gap between the viewport and its title-safe area; for a
            // 1280-wide viewport with a 1152-wide safe area, MarginX is 64.
            MarginX = (viewport.Width - this.graphics.GraphicsDevice.Viewport.TitleSafeArea.Width) / 2;
            viewport = this.graphics.GraphicsDevice.Viewport;
            MarginY = (viewport.Height - this.graphics.GraphicsDevice.Viewport.TitleSafeArea.Height) / 2;
            // When the safe area fills the whole viewport the margin is 0, and 20 pixels are used
            // instead.
            MarginX = MarginX == 0 ? 20 : MarginX;
            MarginY = MarginY == 0 ? 20 : MarginY;
        }

        /// <summary>
        /// Triggers step the selected slice down or up once per fresh press and wrap around: index
        /// 0 with the left trigger goes to Cubes - 1, and index Cubes - 1 with the right trigger
        /// goes to 0. The highlight is not refreshed here; Update refreshes it whenever no rotation
        /// is running.
        /// </summary>
        private void SetIndex(GamePadState state)
        {
            int op = 0;
            if (state.IsButtonDown(Buttons.LeftTrigger) &&
                previousGamePadState.IsButtonUp(Buttons.LeftTrigger))
            {
                op = -1;
            }
            else if (state.IsButtonDown(Buttons.RightTrigger) &&
                previousGamePadState.IsButtonUp(Buttons.RightTrigger))
            {
                op = 1;
            }

            this.index += op;
            if (index == RubiksCube.Cubes)
            {
                this.index = 0;
            }
            else if (index < 0)
            {
                this.index = RubiksCube.Cubes - 1;
            }
        }

        /// <summary>
        /// The number keys set the slice directly and refresh the highlight at once. They are
        /// checked on every frame they are held, but UpdateHighlight plays its sound only on a real
        /// change. If several are held, the last one checked wins.
        /// </summary>
        private void SetIndex(KeyboardState keyboardState)
        {
            if (keyboardState.IsKeyDown(Keys.D1))
            {
                this.index = 0;
                UpdateHighlight();
            }
            if (keyboardState.IsKeyDown(Keys.D2))
            {
                this.index = 1;
                UpdateHighlight();
            }
            if (keyboardState.IsKeyDown(Keys.D3))
            {
                this.index = 2;
                UpdateHighlight();
            }

        }

        private void UpdateHighlight()
        {
            // Chooses the cube to pulse from the selected index and the face the camera is looking
            // at, so the highlight follows the same slice that FlipSlice would turn from that
            // view.
            Camera.CameraLocation location = this.camera.Location;
            IHighlight h = null;
            switch (this.index)
            {
                case 0:
                    switch (location)
                    {
                        case Camera.CameraLocation.Left:
                            h = new PulsatingHighlight(rubiksCube.cubes[0, 0, 0]);
                            break;
                        case Camera.CameraLocation.Front:
                            h = new PulsatingHighlight(rubiksCube.cubes[0, 0, 2]);
                            break;
                        case Camera.CameraLocation.Right:
                            h = new PulsatingHighlight(rubiksCube.cubes[2, 0, 2]);
                            break;
                        case Camera.CameraLocation.Back:
                            h = new PulsatingHighlight(rubiksCube.cubes[2, 0, 0]);
                            break;
                    }
                    break;
                case 1:
                    switch (location)
                    {
                        case Camera.CameraLocation.Left:
                            h = new PulsatingHighlight(rubiksCube.cubes[0, 1, 1]);
                            break;
                        case Camera.CameraLocation.Front:
                            h = new PulsatingHighlight(rubiksCube.cubes[1, 1, 2]);
                            break;
                        case Camera.CameraLocation.Right:
                            h = new PulsatingHighlight(rubiksCube.cubes[2, 1, 1]);
                            break;
                        case Camera.CameraLocation.Back:
                            h = new PulsatingHighlight(rubiksCube.cubes[1, 1, 0]);
                            break;
                    }
                    break;
                case 2:
                    switch (location)
                    {
                        case Camera.CameraLocation.Left:
                            h = new PulsatingHighlight(rubiksCube.cubes[0, 2, 2]);
                            break;
                        case Camera.CameraLocation.Front:
                            h = new PulsatingHighlight(rubiksCube.cubes[2, 2, 2]);
                            break;
                        case Camera.CameraLocation.Right:
                            h = new PulsatingHighlight(rubiksCube.cubes[2, 2, 0]);
                            break;
                        case Camera.CameraLocation.Back:
                            h = new PulsatingHighlight(rubiksCube.cubes[0, 2, 0]);
                            break;
                    }
                    break;
            }
            // Only a different highlight cancels the old one and plays the select sound, so
            // calling this every frame stays silent while the selection is unchanged.
            if (false == this.highlight.Equals(h))
            {
                SoundProxy.PlaySound("select");
                this.highlight.Cancel();
                this.highlight = h;
            }
        }

        private void ChangeCameraYAngle(float degrees)
        {
            // The remainder keeps the angle under 360 in size: 359 + 2 gives 1. The remainder
            // keeps the sign, so -1 - 2 gives -3 rather than 357.
            this.camera.Angle = (camera.Angle + degrees) % 360f;
            // Turning can change which face the camera is on, which changes the highlighted cube.
            UpdateHighlight();
        }

        private void ChangeCameraXAngle(float degrees)
        {
            // Elevation is not wrapped or clamped here.
            this.camera.Elevation = this.camera.Elevation + degrees;
        }

        private void ZoomIn()
        {
            // Adds 2 to Distance and then clamps it to the zoom limits, so held input stops at the
            // limit instead of running past it. ZoomOut subtracts 2 in the same way.
            this.camera.Distance += 2;
            this.camera.Distance = MathHelper.Clamp(this.camera.Distance,
                Constants.CameraMinZoom, Constants.CameraMaxZoom);
        }

        private void ZoomOut()
        {
            this.camera.Distance -= 2;
            this.camera.Distance = MathHelper.Clamp(this.camera.Distance,
                Constants.CameraMinZoom, Constants.CameraMaxZoom);
        }

        private bool RealisticMode
        {
            get
            {
                return (MainOptions.Render)MainOptions.Instance[MainOptions.RenderModeOption].Value == MainOptions.Render.Realistic;
            }
        }

        private void DrawRubiksCube()
        {
            if (RealisticMode)
            {
                DrawRubiksCubeRealistic();
            }
            else
            {
                DrawRubiksCubeNonRealistic();
            }
        }

        private void DrawRubiksCubeRealistic()
        {
            Cube cube = null;
            Cube[, ,] cubes = rubiksCube.cubes;
            // Walks all three dimensions of the cube grid by their bounds and draws each small
            // cube and then its stickers with the player's camera. DrawRubiksCubeNonRealistic does
            // the same through the cartoon draw call.
            int rows = cubes.GetUpperBound(0);
            int cols = cubes.GetUpperBound(1);
            int depth = cubes.GetUpperBound(2);

            for (int row = cubes.GetLowerBound(0); row <= rows; row++)
            {
                for (int col = cubes.GetLowerBound(1); col <= cols; col++)
                {
                    for (int dep = cubes.GetLowerBound(2); dep <= depth; dep++)
                    {
                        cube = cubes[row, col, dep];

                        GraphicsProxy.DrawGameObject(cube,
                                this.camera.ViewMatrix, this.camera.ProjectionMatrix);

                        foreach (Sticker sticker in cube.stickers)
                        {
                            GraphicsProxy.DrawGameObject(sticker,
                                this.camera.ViewMatrix, this.camera.ProjectionMatrix);
                        }
                    }
                }
            }
        }

        private void DrawRubiksCubeNonRealistic()
        {
            Cube cube = null;
            Cube[, ,] cubes = rubiksCube.cubes;
            int rows = cubes.GetUpperBound(0);
            int cols = cubes.GetUpperBound(1);
            int depth = cubes.GetUpperBound(2);

            for (int row = cubes.GetLowerBound(0); row <= rows; row++)
            {
                for (int col = cubes.GetLowerBound(1); col <= cols; col++)
                {
                    for (int dep = cubes.GetLowerBound(2); dep <= depth; dep++)
                    {
                        cube = cubes[row, col, dep];
                        GraphicsProxy.DrawNonRealistic(cube,
                                this.camera.ViewMatrix, this.camera.ProjectionMatrix);
                        foreach (Sticker sticker in cube.stickers)
                        {
                            GraphicsProxy.DrawNonRealistic(sticker,
                                this.camera.ViewMatrix, this.camera.ProjectionMatrix);
                        }
                    }
                }
            }
        }

        private void DrawScore()
        {
            // The text starts 45 by 40 pixels inside the timer panel, and each of the four lines
            // is 40 pixels below the last.
            int x = (int)this.position.X + 45;
            int y = (int)this.position.Y + 40;
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            TimeSpan total = new TimeSpan(this.stopWatch.Ticks);
            Color color = Color.Black;
            int rel = 40;
            this.spriteBatch.Draw(this.timerBack, this.position, Color.White);
            // The last field is hundredths of a second: 83,456 ms shows as 00:01:23:45.
            this.spriteBatch.DrawString(this.font,
                        String.Format("Time {0}:{1}:{2}:{3}",
                            total.Hours.ToString("00"), total.Minutes.ToString("00"),
                            total.Seconds.ToString("00"), (total.Milliseconds / 10).ToString("00")),
                        new Vector2(x + 10, y + 1), color
                    );
            this.spriteBatch.DrawString(this.font, String.Format("Moves {0}", this.moves.ToString("0000")),
                new Vector2(x + 10, y + rel + 1), color);
            this.spriteBatch.DrawString(this.font, String.Format("Camera {0}", this.camera.Location),
                new Vector2(x + 10, y + (rel * 2) + 1), color);
            this.spriteBatch.DrawString(this.font, String.Format("Difficulty {0}", MainOptions.Instance[MainOptions.DifficultyOption].Value.ToString()),
                new Vector2(x + 10, y + (rel * 3) + 1), color);
            this.spriteBatch.End();
        }

        private void DrawFlatSide(StickerSide side, Vector2 offset, bool flipVertical, bool flipHorizontal)
        {
            // Each sticker is drawn at a scale of 0.28, with a larger dark copy at 0.40 behind it
            // as a shadow; stickers are spaced (CubeSize - 1) * 0.28 apart.
            float sclBase = 0.28f;
            float sclShadow = 0.40f;
            float cubeSize = ((RubiksCube.CubeSize - 1) * sclBase);

            for (int row = 0; row < RubiksCube.Cubes; row++)
            {
                for (int col = 0; col < RubiksCube.Cubes; col++)
                {
                    Sticker sticker = null;
                    // flipVertical reverses the column and flipHorizontal reverses the row, so
                    // each side appears in the net the right way round. If both are set, only
                    // flipVertical applies.
                    if (flipVertical)
                    {
                        sticker = side.stickers[row][RubiksCube.Cubes - 1 - col];
                    }
                    else if (flipHorizontal)
                    {
                        sticker = side.stickers[RubiksCube.Cubes - 1 - row][col];
                    }
                    else
                    {
                        sticker = side.stickers[row][col];
                    }

                    // The row index moves along screen X and the column index along Y, so the net
                    // shows each side's array with rows and columns swapped.
                    Vector3 position = new Vector3(offset.X + row * cubeSize, offset.Y + col * cubeSize, 0);

                    Vector3 shadowPosition = new Vector3(offset.X + row * cubeSize, offset.Y + col * cubeSize, -0.1f);

                    // The sticker's own color is briefly overwritten to draw the dark shadow, then
                    // put back before the real sticker is drawn. The same Sticker object is used
                    // by the 3D cube, so the restore must happen within this pass.
                    Color prevColor = sticker.color;
                    sticker.color = new Color(40, 40, 40);
                    if (!RealisticMode)
                    {
                        GraphicsProxy.DrawNonRealistic(sticker,
                                shadowPosition, new Vector3(sclShadow, sclShadow, sclShadow),
                                this.staticCamera.ViewMatrix, this.staticCamera.ProjectionMatrix);
                    }
                    else
                    {
                        GraphicsProxy.DrawGameObject(sticker,
                                shadowPosition, new Vector3(sclShadow, sclShadow, sclShadow),
                                this.staticCamera.ViewMatrix, this.staticCamera.ProjectionMatrix);

                    }
                    sticker.color = prevColor;
                    if (!RealisticMode)
                    {
                        GraphicsProxy.DrawNonRealistic(sticker,
                                position, new Vector3(sclBase, sclBase, sclBase),
                                this.staticCamera.ViewMatrix, this.staticCamera.ProjectionMatrix);
                    }
                    else
                    {
                        GraphicsProxy.DrawGameObject(sticker,
                                position, new Vector3(sclBase, sclBase, sclBase),
                                this.staticCamera.ViewMatrix, this.staticCamera.ProjectionMatrix);
                    }

                    // The pointer is drawn on the net sticker that is the very same object as the
                    // one the pointer marks on the 3D cube.
                    if (object.ReferenceEquals(sticker, GetIndexSticker()))
                    {
                        if (!RealisticMode)
                        {
                            GraphicsProxy.DrawNonRealistic(pointer,
                                position, new Vector3(0.15f, 0.15f, 0.15f),
                                this.staticCamera.ViewMatrix, this.staticCamera.ProjectionMatrix);
                        }
                        else
                        {
                            GraphicsProxy.DrawGameObject(pointer,
                                position, new Vector3(0.15f, 0.15f, 0.15f),
                                this.staticCamera.ViewMatrix, this.staticCamera.ProjectionMatrix);
                        }

                    }

                }
            }
        }

        private void DrawOverview()
        {
            // Finds the screen size of an 8 by 8 world-unit side, then unprojects a point one
            // side-height below the top margin and two side-widths left of the right margin, which
            // places the Top side of the net near the top-right corner.
            float cubeSize = 8f;
            Vector2 screenSize = this.staticCamera.Measure(cubeSize, cubeSize);
            Vector3 vec = this.staticCamera.Unproject(new Vector2(
                    graphics.GraphicsDevice.Viewport.Width - MarginX - screenSize.X * 2.0f,
                    MarginY + screenSize.Y
                ));

            float x = vec.X;
            float y = vec.Y;

            Vector2 offset = new Vector2(x, y);

            // Lays the sides out as a cross with the static camera's Y axis pointing up: Top
            // first, Front one side below it, Left and then Back to the left of Front, Right to
            // the right of Front, and Bottom below Front.
            DrawFlatSide(rubiksCube.stickerSides[StickerSide.Type.Top], offset, true, false);
            offset.Y -= cubeSize;
            DrawFlatSide(rubiksCube.stickerSides[StickerSide.Type.Front], offset, false, false);
            offset.X -= cubeSize;
            DrawFlatSide(rubiksCube.stickerSides[StickerSide.Type.Left], offset, false, false);
            offset.X -= cubeSize;
            DrawFlatSide(rubiksCube.stickerSides[StickerSide.Type.Back], offset, false, true);
            offset.X = x + cubeSize;
            DrawFlatSide(rubiksCube.stickerSides[StickerSide.Type.Right], offset, false, true);
            offset.X -= cubeSize;
            offset.Y -= cubeSize;
            DrawFlatSide(rubiksCube.stickerSides[StickerSide.Type.Bottom], offset, false, false);
        }

        private void DrawAwards()
        {
            // SaveState makes the sprite batch put the device state back afterwards, so the 3D
            // drawing in the next frame is not affected.
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate,
                SaveStateMode.SaveState);
            // Centers the row of award images horizontally, using the first image's width for all
            // of them, and places it one seventh of the way down the screen.
            float x = this.graphics.GraphicsDevice.Viewport.Width / 2 -
                ((this.awardImages[0].Width * this.awards.Length) / 2);
            float y = this.graphics.GraphicsDevice.Viewport.Height / 7;
            for (int i = 0; i < awards.Length; i++)
            {
                // Each award picks its own image through Awards.GetAwardIndex.
                this.spriteBatch.Draw(this.awardImages[Awards.GetAwardIndex(awards[i])],
                    new Vector2(x + (awardImages[i].Width * i), y), Color.White);
            }
            this.spriteBatch.End();
        }

        public override void UnloadContent()
        {
            GraphicsProxy.Reset();
            // Saves the game only when it is unsolved, the clock has run and the game is not in
            // trial mode, so leaving before the scramble ends or after a solve writes nothing.
            if (!this.Solved && this.stopWatch.Ticks > 0 && false == Guide.IsTrialMode)
            {
                GameSave current = new GameSave(this.stopWatch.Ticks,
                    moves, (MainOptions.Difficulty)MainOptions.Instance[MainOptions.DifficultyOption].Value,
                    this.rubiksCube);
                GameSave.Instance = current;
                StorageProxy.SaveGame(BaseState.PlayerTagName, ref current);
            }

            SoundProxy.StopTrack();


            // The cached songs are disposed and the cache emptied before the content manager
            // unloads, so the next LoadContent loads them again.
            foreach (Song song in this.songs.Values)
            {
                song.Dispose();
            }
            this.songs.Clear();

            this.content.Unload();
        }

        private void ProcessPCInputs()
        {
            KeyboardState keyboardState = Keyboard.GetState();
            // Shift plus the arrows turns the camera every frame the keys are held. Up and Down
            // are tested apart from Left and Right, so both axes can move in the same frame.
            if (keyboardState.IsKeyDown(Keys.Left) &&
                (keyboardState.IsKeyDown(Keys.RightShift) ||
                 keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                ChangeCameraYAngle(-cameraAngleIncrement);
            }
            else if (keyboardState.IsKeyDown(Keys.Right) &&
                (keyboardState.IsKeyDown(Keys.RightShift) ||
                 keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                ChangeCameraYAngle(cameraAngleIncrement);
            }

            if (keyboardState.IsKeyDown(Keys.Up) &&
                (keyboardState.IsKeyDown(Keys.RightShift) ||
                 keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                ChangeCameraXAngle(cameraAngleIncrement);
            }
            else if (keyboardState.IsKeyDown(Keys.Down) &&
                (keyboardState.IsKeyDown(Keys.RightShift) ||
                 keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                ChangeCameraXAngle(-cameraAngleIncrement);
            }
            else if (Util.SinglePress(Keys.Escape, keyboardState, this.previousKeyboardState))
            {
                if (this.gameOptionsDlg.IsActive)
                {
                    this.gameOptionsDlg.Hide();
                }
                else
                {
                    this.gameOptionsDlg.Show();
                }
            }

            SetIndex(keyboardState);

            // Plain arrows turn the selected slice once per fresh press; shift is excluded so
            // camera moves never also turn a slice. Only the first matching branch of this chain
            // runs in a frame, so a slice turn, a cube turn and zoom never combine.
            if (keyboardState.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left)
                && !(keyboardState.IsKeyDown(Keys.RightShift) ||
                     keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                this.FlipSlice(Rotation.Type.Left, this.index);
            }
            else if (keyboardState.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right)
                && !(keyboardState.IsKeyDown(Keys.RightShift) ||
                     keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                this.FlipSlice(Rotation.Type.Right, this.index);
            }
            else if (keyboardState.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up)
                && !(keyboardState.IsKeyDown(Keys.RightShift) ||
                     keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                FlipSlice(Rotation.Type.Up, this.index);
            }
            else if (keyboardState.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down)
                && !(keyboardState.IsKeyDown(Keys.RightShift) ||
                     keyboardState.IsKeyDown(Keys.LeftShift)))
            {
                FlipSlice(Rotation.Type.Down, this.index);
            }
            else if (Util.SinglePress(Keys.W, keyboardState, this.previousKeyboardState))
            {
                FlipCube(Rotation.Type.Up);
            }
            else if (Util.SinglePress(Keys.S, keyboardState, this.previousKeyboardState))
            {
                FlipCube(Rotation.Type.Down);
            }
            else if (Util.SinglePress(Keys.A, keyboardState, this.previousKeyboardState))
            {
                FlipCube(Rotation.Type.Left);
            }
            else if (Util.SinglePress(Keys.D, keyboardState, this.previousKeyboardState))
            {
                FlipCube(Rotation.Type.Right);
            }
            else if (keyboardState.IsKeyDown(Keys.OemPlus))
            {
                ZoomIn();
            }
            else if (keyboardState.IsKeyDown(Keys.OemMinus))
            {
                ZoomOut();
            }

            // Stored last so the fresh-press checks above compare against the previous frame.
            previousKeyboardState = keyboardState;
        }

        private void FlipCube(Rotation.Type type)
        {
            // A turn is accepted only when no flip and no slice rotation is running; input during
            // an animation is dropped rather than queued.
            if (this.flip.IsComplete && this.currentRotation.IsComplete)
            {
                Camera.CameraLocation location = camera.Location;

                // Up and Down are given relative to the view: from Right they become the Z turns,
                // and from Back they swap. From Front, and for Left and Right presses, the type
                // passes through unchanged. Whole-cube turns do not add to the move count.
                switch (type)
                {
                    case Rotation.Type.Up:
                        switch (location)
                        {
                            case Camera.CameraLocation.Right:
                                type = Rotation.Type.ZDown;
                                break;
                            case Camera.CameraLocation.Left:
                                type = Rotation.Type.ZUp;
                                break;
                            case Camera.CameraLocation.Back:
                                type = Rotation.Type.Down;
                                break;
                        }
                        break;
                    case Rotation.Type.Down:
                        switch (location)
                        {
                            case Camera.CameraLocation.Right:
                                type = Rotation.Type.ZUp;
                                break;
                            case Camera.CameraLocation.Left:
                                type = Rotation.Type.ZDown;
                                break;
                            case Camera.CameraLocation.Back:
                                type = Rotation.Type.Up;
                                break;
                        }
                        break;
                }
                this.flip = new Flip(type);
            }
        }

        private void FlipSlice(Rotation.Type type, int index)
        {
            if (this.flip.IsComplete && this.currentRotation.IsComplete)
            {
                Camera.CameraLocation location = camera.Location;

                // Uses the same view-relative remapping as FlipCube, and also mirrors the slice
                // index from Right and Back: with three cubes per edge, index 0 becomes 2 and
                // index 1 stays 1. Left and Right presses keep their type and index.
                switch (type)
                {
                    case Rotation.Type.Up:
                        switch (location)
                        {
                            case Camera.CameraLocation.Right:
                                type = Rotation.Type.ZDown;
                                index = RubiksCube.Cubes - 1 - index;
                                break;
                            case Camera.CameraLocation.Left:
                                type = Rotation.Type.ZUp;
                                break;
                            case Camera.CameraLocation.Back:
                                type = Rotation.Type.Down;
                                index = RubiksCube.Cubes - 1 - index;
                                break;
                        }
                        break;
                    case Rotation.Type.Down:
                        switch (location)
                        {
                            case Camera.CameraLocation.Right:
                                type = Rotation.Type.ZUp;
                                index = RubiksCube.Cubes - 1 - index;
                                break;
                            case Camera.CameraLocation.Left:
                                type = Rotation.Type.ZDown;
                                break;
                            case Camera.CameraLocation.Back:
                                type = Rotation.Type.Up;
                                index = RubiksCube.Cubes - 1 - index;
                                break;
                        }
                        break;
                }

                this.currentRotation = new Rotation(type, index);
                // Only accepted slice turns count as moves; presses dropped during an animation do
                // not.
                ++moves;
            }
        }

        private void ProcessXBoxInputs()
        {
            GamePadState gamePadState = GamePad.GetState(BaseState.controllingPlayer);

            // Any nonzero left-stick deflection turns the camera by the full step, with no dead
            // zone.
            if (gamePadState.ThumbSticks.Left.X < 0)
            {
                ChangeCameraYAngle(-cameraAngleIncrement);
            }
            else if (gamePadState.ThumbSticks.Left.X > 0)
            {
                ChangeCameraYAngle(cameraAngleIncrement);
            }

            if (gamePadState.ThumbSticks.Left.Y > 0)
            {
                ChangeCameraXAngle(cameraAngleIncrement);
            }
            else if (gamePadState.ThumbSticks.Left.Y < 0)
            {
                ChangeCameraXAngle(-cameraAngleIncrement);
            }

            SetIndex(gamePadState);

            // A slice turn fires only on the frame the right stick crosses Tolerance, for example
            // X going from -0.3 to -0.7, so holding the stick turns the slice once.
            if (gamePadState.ThumbSticks.Right.X < -Tolerance
                && this.previousGamePadState.ThumbSticks.Right.X > -Tolerance)
            {
                this.FlipSlice(Rotation.Type.Left, this.index);
            }
            else if (gamePadState.ThumbSticks.Right.X > Tolerance
                && this.previousGamePadState.ThumbSticks.Right.X < Tolerance)
            {
                this.FlipSlice(Rotation.Type.Right, this.index);
            }
            else if (gamePadState.ThumbSticks.Right.Y > Tolerance
                && this.previousGamePadState.ThumbSticks.Right.Y < Tolerance)
            {
                FlipSlice(Rotation.Type.Up, this.index);
            }
            else if (gamePadState.ThumbSticks.Right.Y < -Tolerance
                && this.previousGamePadState.ThumbSticks.Right.Y > -Tolerance)
            {
                FlipSlice(Rotation.Type.Down, this.index);
            }
            else if (Util.SinglePress(Buttons.DPadDown, gamePadState, this.previousGamePadState))
            {
                FlipCube(Rotation.Type.Down);
            }
            else if (Util.SinglePress(Buttons.DPadUp, gamePadState, this.previousGamePadState))
            {
                FlipCube(Rotation.Type.Up);
            }
            else if (Util.SinglePress(Buttons.DPadLeft, gamePadState, this.previousGamePadState))
            {
                FlipCube(Rotation.Type.Left);
            }
            else if (Util.SinglePress(Buttons.DPadRight, gamePadState, this.previousGamePadState))
            {
                FlipCube(Rotation.Type.Right);
            }

            // The shoulders zoom every frame they are held: left subtracts distance and right adds
            // it.
            if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                ZoomOut();
            }
            else if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
            {
                ZoomIn();
            }

            // Start or B only opens the menu; closing it goes through the dialog, which resets the
            // stored input states.
            if (Util.SinglePress(Buttons.Start, gamePadState, this.previousGamePadState) ||
                Util.SinglePress(Buttons.B, gamePadState, this.previousGamePadState))
            {
                this.gameOptionsDlg.Show();
            }

            // Saved at the end so the next frame's edge checks compare against this one.
            this.previousGamePadState = gamePadState;
        }

        public override void Update(GameTime gameTime)
        {
            // Any open dialog suspends play. Only the first active dialog, in this order, gets
            // updated.
            this.IsSuspended = this.gameOptionsDlg.IsActive ||
                this.controlsDlg.IsActive || this.awardsDlg.IsActive;

            if (this.gameOptionsDlg.IsActive)
            {
                this.gameOptionsDlg.Update(gameTime);
            }
            else if (this.controlsDlg.IsActive)
            {
                this.controlsDlg.Update(gameTime);
            }
            else if (this.awardsDlg.IsActive)
            {
                this.awardsDlg.Update(gameTime);
            }
            // The scramble is a chained rotation, so the clock starts only once it has finished.
            // Start is called on every such frame, and the pause below keeps the clock stopped
            // while a dialog is open.
            if (this.currentRotation.Chained && this.currentRotation.IsComplete)
            {
                this.stopWatch.Start();
            }

            this.stopWatch.Pause(this.IsSuspended);

            if (false == this.Solved)
            {
                // Input is ignored while the menu or the controls screen is open, so dialog keys
                // do not also turn the cube.
                if (false == gameOptionsDlg.IsActive && false == controlsDlg.IsActive)
                {
                    ProcessXBoxInputs();
                    ProcessPCInputs();
                }

                // The flip advances only when no slice rotation runs, and the rotation only when
                // no flip runs, so the two never animate at once.
                if (this.currentRotation.IsComplete)
                {
                    this.flip.Apply(this.rubiksCube);
                }

                if (this.flip.IsComplete)
                {
                    this.currentRotation.Apply(this.rubiksCube);
                }

                // On the frame a rotation finishes, the highlight is refreshed for the current
                // view and the cube is checked. A solve freezes the time, works out awards from
                // the time and difficulty, and saves and loads images only when some were earned.
                if (this.currentRotation.IsComplete)
                {
                    UpdateHighlight();
                    if (this.Solved)
                    {
                        this.ticks = this.stopWatch.Ticks;
                        this.stopWatch.Pause(true);
                        this.stopWatch.Stop();
                        awards = Awards.Instance.Apply(new TimeSpan(
                            this.ticks), (MainOptions.Difficulty)
                                MainOptions.Instance[MainOptions.DifficultyOption].Value);
                        if (awards.Length > 0)
                        {
                            Awards allAwards = Awards.Instance;
                            StorageProxy.SaveAwards(BaseState.PlayerTagName, ref allAwards);
                            awardImages = Awards.LoadImages(content);
                        }

                    }
                }
                this.highlight.Apply();
                this.pointer.Sticker = GetIndexSticker();
                this.pointer.Update(gameTime);
            }
            else
            {
                // A solved cube gets no more input; the camera circles it until the fly-around
                // ends.
                FlyAroundEog();
            }
        }

        private void FlyAroundEog()
        {
            if (!this.theEnd)
            {
                // The end sound plays once, but the track fade is requested on every frame of the
                // fly-around.
                if (this.playEndSound)
                {
                    SoundProxy.PlaySound("end");
                    this.playEndSound = false;
                }
                SoundProxy.FadeTrack();

                // The camera turns by half the increment each frame, 1 degree with the default of
                // 2, so the turn ends on the frame the total passes 360.
                this.camera.Angle = this.camera.Angle + (this.cameraAngleIncrement / 2.0f);
                this.totalFlyAround += this.cameraAngleIncrement / 2.0f;
                if (this.totalFlyAround > PlayState.FlyAroundMax)
                {
                    this.theEnd = true;
                    ActivateScores();
                }
            }
        }

        private void ActivateScores()
        {
            // Shows the awards screen, whose closing ends the state, and stores a new high-score
            // entry with the frozen time, the moves, the current time and the difficulty.
            awardsDlg.Show();
            HiScore.Entry score = new HiScore.Entry();
            score.IsNew = true;
            score.ticks = this.ticks;
            score.moves = this.moves;
            score.date = DateTime.Now.Ticks;
            score.difficulty = (MainOptions.Difficulty)
                MainOptions.Instance[MainOptions.DifficultyOption].Value;
            HiScore scoreGroup = HiScore.Instance;
            scoreGroup.SetScore(ref score);
            StorageProxy.SaveScore(BaseState.PlayerTagName, ref scoreGroup);
        }

        public override void Draw(GameTime gameTime)
        {
            // When not realistic, the 3D drawing sits between BeginNRR and EndNRR, and the sprite
            // HUD and dialogs are drawn after EndNRR.
            GraphicsProxy.ResetDefaults();

            if (false == RealisticMode)
            {
                GraphicsProxy.BeginNRR();
            }

            // The pointer and the flat net are drawn only while unsolved, so the fly-around shows
            // just the cube and the background sphere.
            if (false == Solved)
            {
                if (!RealisticMode)
                {
                    GraphicsProxy.DrawNonRealistic(pointer,
                    this.camera.ViewMatrix, this.camera.ProjectionMatrix);
                }
                else
                {
                    GraphicsProxy.DrawGameObject(pointer,
                    this.camera.ViewMatrix, this.camera.ProjectionMatrix);

                }
                DrawOverview();
            }

            DrawRubiksCube();

            // The background sphere is always drawn through DrawGameObject, whatever the render
            // mode.
            GraphicsProxy.DrawGameObject(space,
                this.camera.ViewMatrix, this.camera.ProjectionMatrix);

            if (false == RealisticMode)
            {
                GraphicsProxy.EndNRR();
            }

            // The timer panel is shown during play, and the award images after a solve if any were
            // earned.
            if (false == Solved)
            {
                DrawScore();
            }
            else if (this.awards.Length > 0)
            {
                DrawAwards();
            }

            // Only one dialog is drawn, in the same order Update uses, on top of everything else.
            if (this.gameOptionsDlg.IsActive)
            {
                this.gameOptionsDlg.Draw();
            }
            else if (this.controlsDlg.IsActive)
            {
                this.controlsDlg.Draw();
            }
            else if (this.awardsDlg.IsActive)
            {
                this.awardsDlg.Draw();
            }
        }

        public void OnTrackStopped()
        {
            // Starts the next track in the shuffled order when one ends, but not after a solve or
            // once the state is complete, so the faded music is not started again.
            if (!Solved && !IsComplete)
            {
                this.song = GetRandomTrack();
                SoundProxy.PlayTrack(this.song);
            }
        }
    }
}
