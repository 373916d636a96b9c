/*
 * Kinds of loadable asset, with NONE at -1 and Default at 0.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public enum AssetType
	{
		NONE = -1,
		Default = 0,
		Text = 1,
		Audio = 2,
		Video = 3,
		Texture = 10,
		Sprite = 11,
		AssetBundle = 20
	}
}
