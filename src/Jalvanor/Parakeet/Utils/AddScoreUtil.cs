/*
 * Shows a score badge whose sprite depends on the current question score (50 or 75) and on which
 * answer slot holds the correct answer, then animates it in with the inherited animation
 * component. The slot index selects a colour: slot 0 gives blue, slot 1 red, and slot 2, any later
 * slot or no correct answer at all give cyan.
 */
using UnityEngine;
using UnityEngine.UI;

using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.Utils 
{
    public class AddScoreUtil: IUIElement
    {
        #region Members

        public Image scoreImage;
        public Sprite add50ImageBlue;
        public Sprite add75ImageBlue;
        public Sprite add50ImageRed;
        public Sprite add75ImageRed;
        public Sprite add50ImageCyan;
        public Sprite add75ImageCyan;

        #endregion

        public override void Show(bool forceShow = false)
        {
            // Without an image reference nothing is shown or animated.
            if ( scoreImage == null )
            {
                Debug.LogWarning("AddScoreUtil:Show : Missing score image reference on " + gameObject.name + ".");
                return;
            }

            // Any score other than 50 or 75 only logs a warning; the badge keeps whatever sprite
            // it had and still animates in.
            switch (App.QUESTIONSCORE)
            {
                case 50:
                    Set50Points();
                    break;

                case 75:
                    Set75Points();
                    break;


                default:
                    Debug.LogWarning("AddScoreUtil:Show : No image to display "+ App.QUESTIONSCORE);
                    break;
            }

            shown = true;
            animationComp.AnimateIn(gameObject);
        }

        public override void Hide(bool forceHide = false)
        {
            animationComp.AnimateOut(gameObject);
        }

        public void SetStart()
        {
            animationComp.SetStartTransform(transform);
        }

        private void Set50Points()
        {
            int i = 0;
            // The loop stops on the first answer with isCorrect set, leaving i at that answer's
            // index, or at answers.Count when none is correct; e.g. answers wrong, correct, wrong
            // give i = 1 and the red sprite.
            for (; i < App.Flow.Question.question.answers.Count; i++)
            {
                if (App.Flow.Question.question.answers[i].isCorrect)
                {
                    break;
                }
            }

            switch (i)
            {
                case 0:
                    scoreImage.sprite = add50ImageBlue;
                    break;

                case 1:
                    scoreImage.sprite = add50ImageRed;
                    break;
                
                case 2:
                    scoreImage.sprite = add50ImageCyan;
                    break;
                
                default:
                    scoreImage.sprite = add50ImageCyan;
                    break;
            }
        }

        /// <summary>
        /// Uses the same slot search and colour mapping as Set50Points, with the 75-point sprites.
        /// </summary>
        private void Set75Points()
        {
            int i = 0;
            for (; i < App.Flow.Question.question.answers.Count; i++)
            {
                if(App.Flow.Question.question.answers[i].isCorrect)
                {
                    break;
                }
            }
            
            switch (i)
            {
                case 0:
                    scoreImage.sprite = add75ImageBlue;
                    break;
                
                case 1:
                    scoreImage.sprite = add75ImageRed;
                    break;
                
                case 2:
                    scoreImage.sprite = add75ImageCyan;
                    break;
                
                default:
                    scoreImage.sprite = add75ImageCyan;
                    break;
            }
        }
    }
}
