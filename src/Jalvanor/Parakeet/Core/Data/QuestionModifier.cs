/*
 * Question modifiers grouped from 0, 10 and 20, with NONE at -1.
 */
namespace Jalvanor.Parakeet.Core.Data
{
	public enum QuestionModifier
	{
		NONE = -1,
		Modifier = 0,
		GuessTheIntro = 1,
		FillTheGap = 2,
		BadTranslation = 10,
		Anagram = 11,
		Cryptogram = 12,
		Gesture = 20,
		Humming = 21
	}
}
