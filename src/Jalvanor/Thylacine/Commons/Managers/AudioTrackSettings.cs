/*
 * The loop flag and volume a channel gives each track it starts, set fluently.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public class AudioTrackSettings
	{
		internal bool loop;
		internal float volume = 1f;

		public AudioTrackSettings Loop(bool loop)
		{
			this.loop = loop;
			return this;
		}

		public AudioTrackSettings Volume(float volume)
		{
			this.volume = volume;
			return this;
		}
	}
}
