/*
 * Lists the contexts in which a score overview can be shown.
 */
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;

namespace Jalvanor.Parakeet.UI
{
	public enum ScoreOverviewType
	{
		DEFAULT,
		InGame,
		ChangeCategory,
		EndGame
	}

}
