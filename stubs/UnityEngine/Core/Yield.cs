// Stand-in for Unity's coroutine yield instructions (Unity engine, not here); the player loop (PlayerLoop.cs) reads them.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; internal Coroutine() { } }
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
