/*
 * Exposes six settings of the shared MainOptions.Instance as typed properties with no state of
 * their own. Each getter looks its option up by name and casts the option's Value to its enum, and
 * each setter writes straight into that option. So a change made through any Config is seen at
 * once by every screen that reads MainOptions, and a new Config reads the defaults set in the
 * MainOptions constructor.
 */
namespace RubiksCube
{
    /// <summary>
    /// The player's settings as saved: each property reads and writes the main options, so
    /// loading a saved file applies it.
    /// </summary>
    public class Config
    {
        public MainOptions.Difficulty Difficulty
        {
            get
            {
                // The cast unboxes Value, so it holds only while the option stores a Difficulty,
                // as the constructor and this setter do.
                return (MainOptions.Difficulty)MainOptions.Instance[MainOptions.DifficultyOption].Value;
            }
            set
            {
                MainOptions.Instance[MainOptions.DifficultyOption].Value = value;
            }
        }

        public MainOptions.Render RenderMode
        {
            get
            {
                return (MainOptions.Render)MainOptions.Instance[MainOptions.RenderModeOption].Value;
            }
            set
            {
                MainOptions.Instance[MainOptions.RenderModeOption].Value = value;
            }
        }

        public MainOptions.Preset Colors
        {
            get
            {
                return (MainOptions.Preset)MainOptions.Instance[MainOptions.ColorPresetOption].Value;
            }
            set
            {
                MainOptions.Instance[MainOptions.ColorPresetOption].Value = value;
            }
        }

        /// <summary>
        /// ExpertMode, Sound and Music use the Switch type of the base Options, not an enum
        /// declared in MainOptions.
        /// </summary>
        public Options.Switch ExpertMode
        {
            get
            {
                return (Options.Switch)MainOptions.Instance[MainOptions.ExpertModeOption].Value;
            }
            set
            {
                MainOptions.Instance[MainOptions.ExpertModeOption].Value = value;
            }
        }

        public Options.Switch Sound
        {
            get
            {
                return (Options.Switch)MainOptions.Instance[MainOptions.SoundOption].Value;
            }
            set
            {
                MainOptions.Instance[MainOptions.SoundOption].Value = value;
            }
        }

        public Options.Switch Music
        {
            get
            {
                return (Options.Switch)MainOptions.Instance[MainOptions.MusicOption].Value;
            }
            set
            {
                MainOptions.Instance[MainOptions.MusicOption].Value = value;
            }
        }
    }
}
