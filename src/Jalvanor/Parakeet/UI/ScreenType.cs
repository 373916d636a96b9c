using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Core.Data;


using Jalvanor.Thylacine.Commons.Async;
using Jalvanor.Parakeet.Backend;
using Jalvanor.Thylacine.Commons.Managers;

using AiurUnityClient.Src;
using AiurUnityClient.Src.Tools.Logger;


#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// 	You get this from the ScreenFactory.
	/// 
	/// 	It represents a single, discrete screen slot in your scene.
	/// </summary>
	/// 
	public enum ScreenType {
		NONE = -1,
		MainMenu = 1,
		Instructions = 2,
		Accessories = 3,
		Legal = 4,
		PlayerSelect = 10,
		PlayerOverview = 11,
		ChooseCategory = 20,
		ScoreBoard = 21,
		MultipleText_Question = 30,
		MultipleText_Answer = 31,
		MultipleVideo_VideoPlayer = 40,
		MultipleAudio_AudioPlayer = 45,
		ChallengePlayer_Challenge = 50,
		LookingGlass_Instructions = 60,
		LookingGlass_Search = 61,
		LookingGlass_Result = 62,
		ErrorMessage = 69,
		RightOrWrong_Instructions = 70,
		RightOrWrong_Question = 71,
		RightOrWrong_Countdown = 72,
		RightOrWrong_Answer = 73,
		Charades_Instructions = 80,
		Charades_Question = 81,
		Charades_Countdown = 82,
		Charades_Answer = 83,
		EndGame = 90
	}

}
