/*
 * One audio channel: plays clips, loaded from Resources by path or given, each on a track with its
 * own AudioSource on a child of _AudioTracks; a track that has finished is used again. A new track
 * takes the loop flag of BaseTrackSettings; every track plays at the settings' volume times
 * VolumePercentage and follows Muted. Play with stopOthers set first stops the channel's other
 * tracks, so the new sound replaces them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class AudioChannel
	{
		private readonly Transform parent;
		private readonly AudioChannelType type;
		private readonly List<AudioTrack> tracks = new List<AudioTrack>();
		private AudioTrackSettings settings = new AudioTrackSettings();
		private float volumePercentage = 1f;
		private bool muted;

		public AudioChannel(Transform parent, AudioChannelType type)
		{
			this.parent = parent;
			this.type = type;
		}

		public AudioTrackSettings BaseTrackSettings
		{
			set { settings = value; Apply(); }
		}

		public float VolumePercentage
		{
			set { volumePercentage = value; Apply(); }
		}

		public bool Muted
		{
			get { return muted; }
			set { muted = value; Apply(); }
		}

		public IAudioTrack Play(string resourcePath, bool stopOthers = false)
		{
			return Play(Resources.Load<AudioClip>(resourcePath), stopOthers);
		}

		public IAudioTrack Play(AudioClip clip, bool stopOthers = false)
		{
			return Launch(clip, 0f, stopOthers);
		}

		public IAudioTrack PlayDelayed(string resourcePath, float delay)
		{
			return Launch(Resources.Load<AudioClip>(resourcePath), delay, false);
		}

		public void StopAll()
		{
			foreach(AudioTrack track in tracks)
			{
				track.Stop();
			}
		}

		private AudioTrack Launch(AudioClip clip, float delay, bool stopOthers)
		{
			if(stopOthers)
			{
				StopAll();
			}

			AudioTrack track = tracks.Find(t => !t.Playing && !t.Paused);
			if(track == null)
			{
				GameObject obj = new GameObject(type + " " + tracks.Count);
				obj.transform.SetParent(parent, false);
				track = new AudioTrack(obj.AddComponent<AudioSource>());
				tracks.Add(track);
				Apply();
			}

			track.Source.clip = clip;
			track.Loop = settings.loop;
			track.Source.PlayDelayed(delay);
			return track;
		}

		private void Apply()
		{
			foreach(AudioTrack track in tracks)
			{
				track.Source.volume = settings.volume * volumePercentage;
				track.Source.mute = muted;
			}
		}
	}
}
