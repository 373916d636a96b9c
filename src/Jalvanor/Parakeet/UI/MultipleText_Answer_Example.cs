/*
 * Shows a minimal answer screen with Unity's immediate-mode GUI. LoadData stores the question,
 * Show marks the screen shown and hides the others, and each OnGUI pass lists every correct answer
 * in a centred 400×200 box. Pressing Next awards score to the right players and calls onContinue.
 */
using UnityEngine;

using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Core.Data;

using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Thylacine.Commons.Managers;

using Jalvanor.Parakeet.Utils;

namespace Jalvanor.Parakeet.UI
{
	public class MultipleText_Answer_Example : ScreenRenderer 
	{	
		protected QuestionFlow qflow;

		public override void LoadData(QuestionFlow question) 
		{
			qflow = question;
		}

		public override void Show(bool force = false)
		{
			if(shown && !force) {
				return;
			}

			shown = true;
			
			App.UI.HUDMenu.RequestShow();
			App.UI.PlayerScoreSmall.RequestShow();

			App.UI.HideOthers(this);
		}

		public override void Hide(bool force = false)
		{
			if(!shown && !force) {
				return;
			}

			shown = false;
		}

		public void OnGUI()
		{
			// Nothing is drawn until LoadData has run and the screen is shown.
			if(qflow == null || !shown) 
			{
				return;
			}

			GUILayout.BeginArea(new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200));
			GUILayout.BeginVertical();

			GUILayout.TextField("The correct answer was: ");
			foreach(Answer answer in qflow.question.answers) 
			{
				if(answer.isCorrect) {
					GUILayout.Label("- " + answer.content);
				}
			}

			if(GUILayout.Button("\nNext question\n")) 
			{
				// Score is given only when onContinue is set; without it the press does nothing.
				if(onContinue != null) 
				{
                    App.PlayerMgr.GiveRightPlayersScore(App.QUESTIONSCORE);
                    onContinue(this);
				}
			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
