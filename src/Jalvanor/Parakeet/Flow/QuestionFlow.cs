/*
 * Steps one question through its ordered list of screens. Start picks the players, then Next
 * creates and shows each screen in turn. A screen's onContinue event calls OnScreenDone, which
 * tears the screen down and calls Next again. Past the last screen, or on Skip, Stop hands control
 * back to the category flow. Stop(false) sets a flag that makes every later Next call do nothing.
 */
using System.Collections.Generic;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.Flow
{
    public class QuestionFlow
    {
        public List<ScreenType> screenTypes;
        public Question question;

        /// <summary>
        /// -1 means no screen has been shown yet, and the first Next moves to 0. With three screen
        /// types, Next shows 0, 1 and 2, and on reaching 3 it ends the question.
        /// </summary>
        public int currentScreenTypeIndex = -1;
        public ScreenRenderer screenRenderer;

        bool _noMoreQuestions;

        public bool IsValid()
        {
            bool isValid = true;
            isValid = isValid && (question != null);
            isValid = isValid && (screenTypes != null && screenTypes.Count > 0);
            isValid = isValid && !(currentScreenTypeIndex < -1);
            return isValid;
        }

        public void Start()
        {
            _noMoreQuestions = false;

            // question.types holds names, so each enum value is compared through its ToString
            // text, and the first branch that matches sets the player count.
            if (question.types.Contains(QuestionType.Charades.ToString())) {
                App.PlayerMgr.ChooseRandomPlayers(2, false);
            }
            else if (question.types.Contains(QuestionType.ChallengePlayer.ToString()) ||
                question.types.Contains(QuestionType.LookingGlass.ToString()) ||
                question.types.Contains(QuestionType.RightOrWrong.ToString())) {
                App.PlayerMgr.ChooseRandomPlayers(1, true);
            }

            else {
                App.PlayerMgr.ChooseRandomPlayers(App.PlayerMgr.players.Count, false);
            }
            
            Next();
        }

        public void Next()
        {
            if (_noMoreQuestions) {
                return;
            }
            currentScreenTypeIndex++;
            if (currentScreenTypeIndex >= screenTypes.Count)
            {   /* Next question. */
                Stop(true);
                return;
            }

            screenRenderer = App.UI.ScreenFactory.CreateScreen(screenTypes[currentScreenTypeIndex]);
            // The handler is removed again in OnScreenDone or Skip before the screen is destroyed,
            // so a destroyed renderer cannot call back into this flow.
            screenRenderer.onContinue += OnScreenDone;
            screenRenderer.LoadData(this);
            screenRenderer.Show();
        }

        public void OnScreenDone(ScreenRenderer screen)
        {
            screen.onContinue -= OnScreenDone;
            App.UI.ResetElements();
            App.UI.ScreenFactory.DestroyScreen(screen);

            Next();
        }

        public void Stop(bool gotoNextQuestion)
        {
            // Stop(true) clears the flag so the flow can go on; Stop(false) sets it, and pending
            // Next calls then return at once.
            _noMoreQuestions = !gotoNextQuestion;
            App.Flow.Category.OnQuestionEnd(this, gotoNextQuestion);
        }

        public void Skip(ScreenRenderer screen)
        {
            screen.onContinue -= OnScreenDone;
            App.UI.ResetElements();
            App.UI.ScreenFactory.DestroyScreen(screen);
            Stop(true);
        }
    }
}
