/*
 * Names the audio channels that IAudio gives out.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public enum AudioChannelType
	{
		Music,
		Ambient,
		SFX,
		Speech,
		Custom1,
		Custom2,
		Custom3
	}
}
