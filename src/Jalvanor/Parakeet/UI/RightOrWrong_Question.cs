using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
#pragma warning disable 219
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Flow;
using UnityEngine.UI;

using Jalvanor.Thylacine.Commons.Util;

/// <summary>
/// This  is the Question part of the "Right or Wrong" question type class. 
/// 
/// Notes:
/// 1) Scene Related: This screen renderer must live in a scene or in a prefab.
/// 2) Coding Related: You do not need to instantiate this prefab.  The app creates them on its own with the "Question" type is requested from the app.CreateScreen() function.
/// 
/// </summary>

namespace Jalvanor.Parakeet.UI
{
    public class RightOrWrong_Question : ScreenRenderer
    {

        #region Class Variables

        protected QuestionFlow _qflow;

        #endregion Class Variables


        #region Functions

        public override void LoadData(QuestionFlow question)
        {
            _qflow = question;
        }


        public override void Show(bool force = false)
        {
            if (shown && !force)
                return;
            shown = true;


            App.UI.HUDMenu.RequestShow();
            App.UI.PlayerScoreSmall.RequestShow();
            App.UI.HideOthers(this);

            AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);
        }


        public override void Hide(bool force = false)
        {
            if (!shown && !force)
                return;
            shown = false;

            App.UI.PlayerScoreSmall.Hide(false);
            AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack);

            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
        }


        public void OnGUI()
        {
            if (_qflow == null || !shown) return;

            GUILayout.BeginArea(new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200));
            GUILayout.BeginVertical();

            GUILayout.TextField("The correct answer was: ");
            foreach (Answer a in _qflow.question.answers)
            {
                if (a.isCorrect)
                {
                    GUILayout.Label("- " + a.content);
                }
            }

            if (GUILayout.Button("\nNext question\n"))
            {
                if (onContinue != null)
                    onContinue(this);
            }

            GUILayout.EndVertical();
            GUILayout.EndArea();
        }


        #endregion Functions
    }
}
