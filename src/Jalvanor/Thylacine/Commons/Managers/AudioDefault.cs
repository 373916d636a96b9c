/*
 * The audio manager on _AudioTracks: one AudioChannel per AudioChannelType, made on first use, whose
 * tracks play on children of this object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class AudioDefault : MonoBehaviour, IAudio
	{
		/// <summary>
		/// Channels are made only on first request, one per type. Each one parents its track
		/// objects under this transform.
		/// </summary>
		private readonly Dictionary<AudioChannelType, AudioChannel> channels = new Dictionary<AudioChannelType, AudioChannel>();

		public AudioChannel GetChannel(AudioChannelType type)
		{
			// Repeat calls return the same instance, so a channel's volume, mute and settings
			// persist between calls.
			if(!channels.ContainsKey(type))
			{
				channels[type] = new AudioChannel(transform, type);
			}
			return channels[type];
		}

		/// <summary>
		/// Reading any of these shortcuts creates the channel if it does not exist yet.
		/// </summary>
		public AudioChannel Music { get { return GetChannel(AudioChannelType.Music); } }

		public AudioChannel Ambient { get { return GetChannel(AudioChannelType.Ambient); } }

		public AudioChannel SFX { get { return GetChannel(AudioChannelType.SFX); } }

		public AudioChannel Speech { get { return GetChannel(AudioChannelType.Speech); } }

		public AudioChannel Custom1 { get { return GetChannel(AudioChannelType.Custom1); } }

		public AudioChannel Custom2 { get { return GetChannel(AudioChannelType.Custom2); } }

		public AudioChannel Custom3 { get { return GetChannel(AudioChannelType.Custom3); } }
	}
}
