/*
 * Builds the single menu model that every screen and Config share. A private constructor fills the
 * base Options' name-keyed entries once. Each setting holds its default enum value and each action
 * holds null. The name constants are the keys used everywhere else: Config, SoundProxy and
 * OptionsDialog reach an option by looking its name up on Instance. The colour presets map each
 * preset to the colours of five sticker sides.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    /// <summary>
    /// The options of the main menu, shared by every screen.
    /// </summary>
    public sealed class MainOptions : Options
    {
        #region Option Names

        /// <summary>
        /// These strings are the dictionary keys. Callers that use the constants keep working if a
        /// string changes, but two options given the same string would share one entry.
        /// </summary>
        public const string StartOption = "Start Game";
        public const string ResumeOption = "Resume Game";
        public const string DifficultyOption = "Difficulty";
        public const string RenderModeOption = "Render Mode";
        public const string ColorPresetOption = "Colors";
        public const string ExpertModeOption = "Expert Mode";
        public const string SoundOption = "Sound";
        public const string MusicOption = "Music";
        public const string HelpOption = "Help";
        public const string ScoresOption = "Scores";
        public const string ThankYouOption = "Thank You";
        public const string BuyGameOption = "Buy Game";
        public const string QuitOption = "Quit";

        #endregion

        /// <summary>
        /// The one instance.
        /// </summary>
        public static readonly MainOptions Instance = new MainOptions();

        /// <summary>
        /// Sticker colours of each preset, for every side but the front, which stays Lavender.
        /// </summary>
        public static readonly Dictionary<Preset, Dictionary<StickerSide.Type, Color>> presets =
            new Dictionary<Preset, Dictionary<StickerSide.Type, Color>>()
            {
                { Preset.Classic, new Dictionary<StickerSide.Type, Color>()
                    {
                        { StickerSide.Type.Back, Color.Orange },
                        { StickerSide.Type.Top, Color.Red },
                        { StickerSide.Type.Bottom, Color.Blue },
                        { StickerSide.Type.Left, Color.Yellow },
                        { StickerSide.Type.Right, Color.Green }
                    }
                },
                { Preset.Pastel, new Dictionary<StickerSide.Type, Color>()
                    {
                        { StickerSide.Type.Back, Color.LightSalmon },
                        { StickerSide.Type.Top, Color.Pink },
                        { StickerSide.Type.Bottom, Color.LightBlue },
                        { StickerSide.Type.Left, Color.LightYellow },
                        { StickerSide.Type.Right, Color.LightGreen }
                    }
                }
            };

        /// <summary>
        /// The options in menu order; entries that only name an action hold null.
        /// </summary>
        private MainOptions()
        {
            // A null Value is not an Enum, so selecting an enabled action such as Start in an
            // OptionsDialog runs the option and closes the dialog, leaving its owner to act by the
            // option's name.
            this.options[StartOption] = new Option(StartOption, null);
            this.options[ResumeOption] = new Option(ResumeOption, null);
            // The stored type matters. Config and SoundProxy unbox Value straight to this enum.
            // OptionsDialog stays open when the selected option's Value is an Enum, so selecting
            // Difficulty cycles it in place.
            this.options[DifficultyOption] = new Option(DifficultyOption, Difficulty.Easy);
            this.options[RenderModeOption] = new Option(RenderModeOption, Render.Toon);
            this.options[ColorPresetOption] = new Option(ColorPresetOption, Preset.Classic);
            this.options[ExpertModeOption] = new Option(ExpertModeOption, Switch.Off);
            // SoundProxy reads Sound on every cue and Music on every track start, so a change
            // takes effect at the next sound or track.
            this.options[SoundOption] = new Option(SoundOption, Switch.On);
            this.options[MusicOption] = new Option(MusicOption, Switch.On);
            this.options[HelpOption] = new Option(HelpOption, null);
            this.options[ScoresOption] = new Option(ScoresOption, null);
            this.options[ThankYouOption] = new Option(ThankYouOption, null);
            this.options[BuyGameOption] = new Option(BuyGameOption, null);
            this.options[QuitOption] = new Option(QuitOption, null);
        }

        #region Enumerations

        /// <summary>
        /// Each value is the number of scrambling turns.
        /// </summary>
        public enum Difficulty
        {
            /// <summary>
            /// Casting gives the turn count directly, for example (int)Difficulty.Medium is 6.
            /// </summary>
            Easy = 3,
            Medium = 6,
            Hard = 12
        }

        public enum Render
        {
            Toon,
            Realistic,
            HighRes
        }

        public enum Preset
        {
            Classic,
            Pastel
        }

        #endregion
    }
}
