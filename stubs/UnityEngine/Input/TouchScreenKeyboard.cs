// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine, not here): a plain holder of the text and flags; no keyboard appears.
namespace UnityEngine
{
	public sealed class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
	}
}
