/*
 * Builds the in-game menu as Help, Resume, Sound, Music and Exit to Main, in that order, since
 * Options lists entries in insertion order.
 */
namespace RubiksCube
{
    public class GameOptions : Options
    {
        public const string ResumeOption = "Resume";
        public const string LeaveOption = "Exit to Main";

        public GameOptions() : base()
        {
            this.options[MainOptions.HelpOption] = new Option(MainOptions.HelpOption, null);
            this.options[ResumeOption] = new Option(ResumeOption, null);
            // Sound and Music reuse the Option objects held by MainOptions.Instance, so toggling
            // one here changes the main menu's setting too.
            this.options[MainOptions.SoundOption] = MainOptions.Instance[MainOptions.SoundOption];
            this.options[MainOptions.MusicOption] = MainOptions.Instance[MainOptions.MusicOption];
            this.options[LeaveOption] = new Option(LeaveOption, null);
        }
    }
}
