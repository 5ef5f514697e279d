using System.Linq;


namespace RubiksCube
{
    /// <summary>
    /// This struct is XML-serialized as the per-player game save.
    /// </summary>
    public struct GameSave
    {
        /// <summary>
        /// The starting instance has zero ticks, so it reports IsEmpty until a game is saved.
        /// </summary>
        private static GameSave instance = new GameSave(0,0, MainOptions.Difficulty.Easy,null);

        ///<summary>
        ///<p>Game time in ticks.</p>
        ///</summary>
        public long ticks;
        ///<summary>
        ///<p>Number of moves performed.</p>
        ///</summary>
        public int moves;

        ///<summary>
        ///<p>Game difficulty level.</p>
        ///</summary>
        public MainOptions.Difficulty level;

        ///<summary>
        ///Game cube state.
        ///</summary>
        public StickerSide[] sides;

        //Internal flag to control resuming a previously saved game.
        internal bool resume;

        /// <summary>
        /// Accessor for singleton instance.
        /// </summary>
        public static GameSave Instance
        {
            // Locking on the type keeps reads and writes consistent. A caller always gets a copy,
            // so changes must be assigned back to Instance.
            get
            {
                GameSave gs;
                lock (typeof(GameSave)) {gs = instance;}
                return gs;
            }
            set
            {
                lock (typeof(GameSave)) { instance = value; }
            }
        }

        /// <summary>
        /// Test if an instance is empty, that is did not have a  previous game.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Zero elapsed game time is treated as "no game to resume".
                return ticks == 0;
            }
        }

        ///<summary>
        ///<p>Creates a new save game state with latest state of the cube.</p>
        ///</summary>
        public GameSave(long ticks, int moves, MainOptions.Difficulty level, RubiksCube cube)
        {
            resume = false;
            
            this.ticks = ticks;
            this.moves = moves;
            this.level = level;

            // A null cube gives an empty sides array rather than null.
            if (cube != null)
            {
                sides = cube.stickerSides.Values.ToArray<StickerSide>();
            }
            else
            {
                sides = new StickerSide[0];
            }
        }

        /// <summary>
        /// Load game data into the specified game cube.
        /// </summary>
        public void Apply(RubiksCube cube)
        {
            // Saved stickers replace the cube's stickers slot by slot for each saved side.
            // AttachStickers then rebuilds the cube from the new stickers.
            foreach (StickerSide side in sides)
            {
                for (int c = 0; c < RubiksCube.Cubes; c++)
                {
                    for (int r = 0; r < RubiksCube.Cubes; r++)
                    {
                        side.stickers[c][r].model = cube.stickerSides[side.type].stickers[c][r].model; // apply correct model back

						cube.stickerSides[side.type].stickers[c][r] = side.stickers[c][r];
                    }
                }
            }

            cube.AttachStickers();
        }
    }
}
