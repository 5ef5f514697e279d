// Stand-in for the XNA Framework 3.1: XACT sound and the media player. Nothing is heard: each cue
// played and each song started goes to StandIn.Played. Only the members that the game calls are
// here.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// XACT engine settings, from a file given from the program's folder.
    /// </summary>
    public sealed class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            File.OpenRead(StandIn.PathOf(settingsFile)).Dispose();
        }
    }

    public sealed class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            File.OpenRead(StandIn.PathOf(nonStreamingWaveBankFilename)).Dispose();
        }
    }

    public sealed class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            File.OpenRead(StandIn.PathOf(filename)).Dispose();
        }

        public void PlayCue(string name)
        {
            StandIn.Played.Add("(sound) " + name);
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing
    }

    /// <summary>
    /// A song, known by its name.
    /// </summary>
    public sealed class Song : IDisposable
    {
        private readonly string name;

        internal Song(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Plays one song at a time; a song plays until it is stopped.
    /// </summary>
    public static class MediaPlayer
    {
        private static MediaState state = MediaState.Stopped;
        private static float volume = 1f;

        public static MediaState State
        {
            get { return state; }
        }

        /// <summary>
        /// From 0, silent, to 1, full.
        /// </summary>
        public static float Volume
        {
            get { return volume; }
            set { volume = MathHelper.Clamp(value, 0f, 1f); }
        }

        public static bool IsRepeating { get; set; }

        /// <summary>
        /// Raised when the state changes; playing a song after another is no change.
        /// </summary>
        public static event EventHandler MediaStateChanged;

        public static void Play(Song song)
        {
            StandIn.Played.Add("(music) " + song.Name);
            SetState(MediaState.Playing);
        }

        public static void Stop()
        {
            SetState(MediaState.Stopped);
        }

        private static void SetState(MediaState value)
        {
            if (state != value)
            {
                state = value;
                if (MediaStateChanged != null)
                {
                    MediaStateChanged(null, EventArgs.Empty);
                }
            }
        }
    }
}
