/*
 * Question kinds numbered 0 to 6, plus ChallengePlayer at 10 and God (only named by the debug menu) at 11,
 * with NONE at -1.
 */
namespace Jalvanor.Parakeet.Core.Data
{
	public enum QuestionType
	{
		NONE = -1,
		Question = 0,
		MultipleText = 1,
		MultipleAudio = 2,
		MultipleVideo = 3,
		RightOrWrong = 4,
		Charades = 5,
		LookingGlass = 6,
		ChallengePlayer = 10,
		God = 11
	}
}
