/*
 * Draws a debug answer panel on the right of the screen when DebugUtil.debug and bShowTouch are
 * both set. It lets a tester answer the current multiple-choice or challenge question on behalf of
 * the current player. Each answer button passes that Answer to App.PlayerMgr.PlayerAnswered. "See
 * Answer" gives every player the first answer and hides the question's screen renderer. A
 * question-type picker stores the tester's choice in the static nextQuestion.
 */
using System;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using UnityEngine;

namespace Jalvanor.Parakeet.Debugging
{
	public class DebugMenu : MonoBehaviour
	{
		public static bool bEnable = false;
		public static bool bShowTouch = false;

		static bool _bEnableTouch = false;
		static bool _bShowQuestionControl = false;

		/// <summary>
		/// NONE is offered in the picker as the RANDOM choice.
		/// </summary>
		static public Jalvanor.Parakeet.Core.Data.QuestionType nextQuestion = QuestionType.NONE;

		private Rect _showRect;
		/// <summary>
		/// The panel is a quarter of the screen wide, 10 pixels from the right edge, starts 15%
		/// down and is 65% of the height tall. These sizes are read once when the component is
		/// created.
		/// </summary>
		private Rect _answerAreaRect = new Rect(Screen.width - (10 + Screen.width * 0.25f), Screen.height * 0.3f / 2, Screen.width * 0.25f, Screen.height * 0.65f);
		private Rect _questionAreaRect = new Rect(10, Screen.height * 0.3f / 2, Screen.width * 0.3f, Screen.height * 0.65f);

		public void OnGUI()
		{
			if(!DebugUtil.debug)
				return;

			if(DebugMenu.bShowTouch)
				TouchCodeGUI();
		}

		private void TouchCodeGUI()
		{
			GUILayout.BeginArea(_answerAreaRect,GUI.skin.box);
			GUILayout.BeginVertical();

			if (App.Flow.Question != null)
			{
				// Only these four question types get answer buttons; any other type leaves the
				// panel empty.
				if (App.Flow.Question != null &&
				    App.PlayerMgr.CurrentPlayer != null &&
				    (App.Flow.Question.question.questionType == QuestionType.MultipleText ||
				    App.Flow.Question.question.questionType == QuestionType.MultipleAudio ||
				    App.Flow.Question.question.questionType == QuestionType.MultipleVideo ||
				    App.Flow.Question.question.questionType == QuestionType.ChallengePlayer))
				{
					GUILayout.Label("Player "+App.PlayerMgr.CurrentPlayer.id+" says:\n");
					foreach (Answer answer in App.Flow.Question.question.answers)
					{
						// Each label shows whether the answer is correct, so a tester can
						// deliberately pick a right or a wrong one.
						if (GUILayout.Button("\n" + answer.content + " (correct: " + answer.isCorrect + ")\n"))
							App.PlayerMgr.PlayerAnswered(answer);
					}

					// See correct answer
					GUILayout.Space(20);

					if (GUILayout.Button("\nSee Answer\n"))
					{
						foreach (var player in App.PlayerMgr.players)
						{
							// Every player is given the answer at index 0, which needs at least
							// one answer in the list.
							player.givenAnswer = App.Flow.Question.question.answers[0];
							App.Flow.Question.screenRenderer.Hide(false);
						}
					}
				}
			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}

		private void QuestionControlGUI()
		{
			GUILayout.BeginArea(_questionAreaRect,GUI.skin.box);
			GUILayout.BeginVertical();
			GUILayout.Label("Current question: "+App.Flow.Question.question.questionType.ToString());
			GUILayout.Label("Next question: "+nextQuestion.ToString());
			GUILayout.Space(10);

			var values = Enum.GetValues(typeof(QuestionType));
			foreach (QuestionType type in values)
			{

				if (type == QuestionType.NONE)
				{
					if(GUILayout.Button("RANDOM"))
						nextQuestion = type;
				}

				// God is never offered, and NONE already has its RANDOM button above.
				if (type == QuestionType.God || type == QuestionType.NONE)
					continue;

				if (GUILayout.Button(type.ToString()))
					nextQuestion = type;

			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
