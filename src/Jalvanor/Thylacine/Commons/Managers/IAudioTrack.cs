/*
 * One sound played on an audio channel, through the AudioSource that plays it.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public interface IAudioTrack
	{
		bool Paused { get; }

		bool Playing { get; }

		AudioSource Source { get; }

		void Play();

		void Pause();

		void UnPause();

		void Stop();
	}
}
