/*
 * Sources an asset can be loaded from, spaced five apart after Memory.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public enum AssetProviderType
	{
		NONE = -1,
		Memory = 1,
		PlayerPrefs = 5,
		Resources = 10,
		Disk = 15,
		Remote = 20
	}
}
