using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace RubiksCube
{
    /// <summary>
    /// <p>Plays the game's sound cues and music tracks, following the Sound and Music options.</p>
    /// <p>Class is a utility class, not supporting instantiation.</p>
    /// </summary>
    public sealed class SoundProxy
    {
        /// <summary>
        /// Listener interface for the music player.
        /// </summary>
        public interface IMediaListener
        {
            /// <summary>
            /// Called when the track stops.
            /// </summary>
            void OnTrackStopped();
        }

        #region Static Proxy Implementation

        private static readonly string AudioFolder = @"Content\Audio\";

        /// <summary>
        /// Volume taken off by each call to FadeTrack.
        /// </summary>
        private static readonly float FadeStep = 0.01f;

        private static AudioEngine engine;
        private static WaveBank waveBank;
        private static SoundBank soundBank;

        private static readonly List<IMediaListener> listeners = new List<IMediaListener>();

        static SoundProxy()
        {
            MediaPlayer.MediaStateChanged += new EventHandler(MediaPlayer_MediaStateChanged);
        }

        private SoundProxy()
        {
        }

        /// <summary>
        /// Plays a cue while Sound is on. The XACT engine and banks are opened on first use.
        /// </summary>
        public static void PlaySound(string name)
        {
            if ((Options.Switch)MainOptions.Instance[MainOptions.SoundOption].Value == Options.Switch.On)
            {
                if (soundBank == null)
                {
                    engine = new AudioEngine(AudioFolder + "RubiksCube.xgs");
                    waveBank = new WaveBank(engine, AudioFolder + "Waves.xwb");
                    soundBank = new SoundBank(engine, AudioFolder + "Sounds.xsb");
                }
                soundBank.PlayCue(name);
            }
        }

        /// <summary>
        /// Plays a track at the volume of the Music option.
        /// </summary>
        public static void PlayTrack(Song song)
        {
            SetMusicVolume();
            MediaPlayer.Play(song);
        }

        public static void StopTrack()
        {
            MediaPlayer.Stop();
        }

        public static void RepeatTrack(bool repeat)
        {
            MediaPlayer.IsRepeating = repeat;
        }

        public static bool IsPlayingTrack
        {
            get
            {
                return MediaPlayer.State == MediaState.Playing;
            }
        }

        /// <summary>
        /// Music on plays at full volume, off is silent.
        /// </summary>
        public static void SetMusicVolume()
        {
            bool on = (Options.Switch)MainOptions.Instance[MainOptions.MusicOption].Value == Options.Switch.On;
            MediaPlayer.Volume = on ? 1f : 0f;
        }

        /// <summary>
        /// Lowers the volume a step each call, and stops the track once it is silent.
        /// </summary>
        public static void FadeTrack()
        {
            MediaPlayer.Volume = MediaPlayer.Volume - FadeStep;
            if (MediaPlayer.Volume <= 0f)
            {
                StopTrack();
            }
        }

        public static void AddTrackListener(IMediaListener listener)
        {
            listeners.Add(listener);
        }

        private static void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                foreach (IMediaListener listener in listeners)
                {
                    listener.OnTrackStopped();
                }
            }
        }

        #endregion
    }
}
