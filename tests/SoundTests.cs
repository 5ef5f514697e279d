/*
 * Tests for audio. Cues and songs are checked through StandIn.Played lines of the form "(sound)
 * name" and "(music) name", and through MediaPlayer's volume, state and repeat flag. The tests
 * cover the logo cue and menu song, the play tracks that follow one another, and the Sound and
 * Music options.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace RubiksCube.Tests
{
    public class SoundTests
    {
        [Fact]
        public void TheLogoPlaysItsSoundOnceAndTheMenuItsSongWhenNoneIsPlaying()
        {
            TheGame game = Driver.ToMenu(false);
            // The logo cue plays exactly once. The last thing played is the intro song, set to
            // repeat.
            Assert.Equal(1, StandIn.Played.Count(line => line == "(sound) logo"));
            Assert.Equal("(music) intro", StandIn.Played.Last());
            Assert.True(MediaPlayer.IsRepeating);

            game = Driver.NewGame(false);
            Driver.Run(game, 260);
            // With a track already playing, reaching the menu through Start starts no song.
            SoundProxy.PlayTrack(game.Content.Load<Song>("Audio\\track01"));
            StandIn.Played.Clear();
            Driver.Press(game, "Start");
            Assert.DoesNotContain(StandIn.Played, line => line.StartsWith("(music)"));
        }

        [Fact]
        public void PlayPlaysTheNextTrackWhenOneStopsAndTheMenuTheSongAgain()
        {
            TheGame game = Driver.ToMenu(false);
            StandIn.Played.Clear();
            Driver.ToPlay(game);
            // Play starts exactly one non-repeating track. Stopping MediaPlayer makes a different
            // track play next.
            string first = StandIn.Played.Single(line => line.StartsWith("(music) track"));
            Assert.False(MediaPlayer.IsRepeating);
            MediaPlayer.Stop();
            string next = StandIn.Played.Last();
            Assert.StartsWith("(music) track", next);
            Assert.NotEqual(first, next);

            StandIn.Played.Clear();
            Driver.Press(game, "Start");
            Driver.Choose(game, "Exit to Main");
            // Exiting to the main menu plays the intro song once and no other song.
            Assert.Equal(new string[] { "(music) intro" }, StandIn.Played.Where(line => line.StartsWith("(music)")));
        }

        [Fact]
        public void CuesPlayOnlyWhileSoundIsOn()
        {
            TheGame game = Driver.ToMenu(false);
            // Moving down the menu plays select2. Choosing Sound turns cues off, so in play no cue
            // sounds, though the turn still counts as a move.
            Driver.Press(game, "DPadDown");
            Assert.Contains("(sound) select2", StandIn.Played);
            Driver.Choose(game, "Sound");
            StandIn.Played.Clear();
            Driver.ToPlay(game);
            Driver.Press(game, "RightTrigger");
            Driver.Press(game, "RightThumbstickRight");
            Assert.Equal("\"Moves 0001\" Black", Driver.Panel("Moves"));
            Assert.DoesNotContain(StandIn.Played, line => line.StartsWith("(sound)"));
        }

        [Fact]
        public void MusicOffSilencesTheSongAtOnceAndOnBringsItBack()
        {
            TheGame game = Driver.ToMenu(false);
            // Music Off sets the volume to 0 but leaves the song playing. A on the
            // still-highlighted Music item brings the volume back to 1.
            Driver.Choose(game, "Music");
            Assert.Equal(0f, MediaPlayer.Volume);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Driver.Press(game, "A");
            Assert.Equal(1f, MediaPlayer.Volume);
        }
    }
}
