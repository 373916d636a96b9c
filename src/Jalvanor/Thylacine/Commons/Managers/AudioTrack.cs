/*
 * A track of an audio channel: the AudioSource it owns on a child of _AudioTracks. Paused stays
 * set from a Pause of a playing track until it is played, unpaused or stopped again.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class AudioTrack : IAudioTrack
	{
		public AudioTrack(AudioSource source)
		{
			Source = source;
		}

		public AudioSource Source { get; private set; }

		public bool Paused { get; private set; }

		public bool Playing
		{
			get { return Source.isPlaying; }
		}

		public bool Loop
		{
			set { Source.loop = value; }
		}

		public void Play()
		{
			Paused = false;
			Source.Play();
		}

		public void Pause()
		{
			Paused = Paused || Source.isPlaying;
			Source.Pause();
		}

		public void UnPause()
		{
			Paused = false;
			Source.UnPause();
		}

		public void Stop()
		{
			Paused = false;
			Source.Stop();
		}
	}
}
