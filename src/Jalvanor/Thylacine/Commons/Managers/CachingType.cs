/*
 * Two cache kind lists; the shared one adds DEFAULT at 0, so each matching name sits one higher,
 * such as TEXTURE at 2 versus 3.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public enum CachingType
	{
		ASSETBUNDLE = 0,
		TEXTASSET = 1,
		TEXTURE = 2,
		VIDEO = 3,
		AUDIO = 4
	}

	public enum SharedCachingType
	{
		DEFAULT = 0,
		ASSETBUNDLE = 1,
		TEXTASSET = 2,
		TEXTURE = 3,
		VIDEO = 4,
		AUDIO = 5
	}
}
