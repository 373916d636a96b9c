/*
 * Gives audio channels either by AudioChannelType through GetChannel or through one named property
 * per channel.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public interface IAudio
	{
		AudioChannel GetChannel(AudioChannelType type);

		AudioChannel Music { get; }

		AudioChannel Ambient { get; }

		AudioChannel SFX { get; }

		AudioChannel Speech { get; }

		AudioChannel Custom1 { get; }

		AudioChannel Custom2 { get; }

		AudioChannel Custom3 { get; }
	}
}
