/*
 * Enumerates result states and progress states for loading; both put NONE at -1.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.Backend{

	public enum ResultType{
		NONE = -1,
		InProgress,
		Success,
		Error
	}

	public enum ProgressType{
		NONE = -1,
		Idle = 1,
		Loading,
		Done
	}

}
