/*
 * Drives the in-game menu bar: its buttons slide in and out, one button returns to the main menu,
 * and two others toggle the score board and the instruction pages. Show and Hide tween each child
 * between position slots of the attached animation data. Hide also schedules a coroutine that
 * stops the tweens once they must have finished, and Show cancels that coroutine so a late stop
 * cannot freeze a fresh slide-in. Both popups work as toggles: the stored screen reference is null
 * while the popup is closed and set while it is open.
 */
using System.Collections;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Jalvanor.Parakeet.UI.HUD
{
    /// <summary>
    /// RequireComponent makes Unity add an AnimationUtil next to this menu whenever the menu is
    /// added.
    /// </summary>
    [RequireComponent(typeof(AnimationUtil))]
    public class HUDMenu : IUIElement
    {
        /// <summary>
        /// Holds the open score board, or null when it is closed; ShowScoreScreenPopup toggles on
        /// this value.
        /// </summary>
        public ScoreOverview scoreOverview;
        /// <summary>
        /// Holds the open instruction screen, or null when it is closed; ShowInstructionsScreen
        /// toggles on this value.
        /// </summary>
        public InstructionsScreen instructionsView;

        /// <summary>
        /// The stop coroutine still pending from the last Hide; Show cancels it.
        /// </summary>
        private Coroutine _stopTweensRoutine;

        /// <summary>
        /// Override of Show(bool).
        /// Shows UI-elements. Positions of children must already be set!
        /// </summary>
        public override void Show(bool force = false)
        {
            // Without force, a second Show while the menu is already shown does nothing, so the
            // children are not snapped back offscreen in the middle of their animation.
            if (shown && !force) {
                return;
            }
            shown = true;
            // Cancels a stop scheduled by an earlier Hide; otherwise it would fire during this
            // slide-in and halt the children partway.
            if (_stopTweensRoutine != null) {
                StopCoroutine(_stopTweensRoutine);
            }
            // Position slots are indexed one past the child index, so child 0 uses slot 1 and
            // child 2 uses slot 3. Slot 0 is not read here, which means each array needs
            // childCount + 1 entries.
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).localPosition = AnimationComp.OffscreenPositions[i+1];
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                // Each child starts after its own random delay of 0 to 0.6 seconds, so the buttons
                // arrive staggered; easeOutBack overshoots slightly before it settles.
                transform.GetChild(i).gameObject.MoveTo(AnimationComp.OnscreenPositions[i+1]).Delay(Random.Range(0, 0.6f)).Time(AnimationComp._animationDuration).EaseType(iTween.EaseType.easeOutBack).IsLocal(true).Execute();
            }

        }

        /// <summary>
        /// Override of Hide(bool).
        /// Hides UI-elements. Positions of children must already be set!
        /// </summary>
        public override void Hide(bool force = false)
        {
            // Mirrors Show's guard: hiding a menu that is already hidden is skipped unless forced.
            if (!shown && !force) {
                return;
            }
            shown = false;

            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.MoveTo(AnimationComp.OffscreenPositions[i+1]).Delay(Random.Range(0, 0.6f)).Time(AnimationComp._animationDuration).EaseType(iTween.EaseType.easeInBack).IsLocal(true).Execute();
            }

            // Waits as long as a slide-out can take, then stops all tweens on the menu. The wait
            // is the duration plus 0.6 seconds per child, which covers the largest random delay;
            // for example, a 1 second duration with 4 children waits 3.4 seconds.
            _stopTweensRoutine = StartCoroutine(StopTweens(AnimationComp._animationDuration + transform.childCount * 0.6f));

        }


        public void GotoMainMenu()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            // Stops every running iTween tween in the scene, not just this menu's, before the main
            // menu is shown.
            iTween.Stop();
            // If a question is in progress, Stop(false) ends it without moving to a next question
            // and makes its later Next calls return early. The app state is then saved.
            if (App.Flow.Question != null) {
                App.Flow.Question.Stop(false);
                App.Singleton.SaveState();
            }
            // The main menu screen is created fresh on each call.
            App.UI.ScreenFactory.CreateScreen(ScreenType.MainMenu).Show();
        }






        public void ShowScoreScreenPopup()
        {

            Audio.Singleton.SFX.Play("Audio/Button");

            // Null means no score board is open, so this press opens one. Otherwise the press
            // closes the open board and clears the reference, so the next press builds a new one.
            if (scoreOverview == null)
            {
                scoreOverview = (ScoreOverview)App.UI.ScreenFactory.CreateScreen(ScreenType.ScoreBoard);
                scoreOverview.screenType = ScoreOverviewType.DEFAULT;
                scoreOverview.Show();
            }
            else
            {
                scoreOverview.Hide();
                scoreOverview = null;
            }
        }

        public void ShowInstructionsButton()
        {
            // Replays Show's slide-in for child index 2 only, using slot 3 under the same one-past
            // indexing; the menu therefore needs at least three children.
            int i = 2;
            transform.GetChild(i).localPosition = AnimationComp.OffscreenPositions[i+1];
            transform.GetChild(i).gameObject.MoveTo(AnimationComp.OnscreenPositions[i+1]).Delay(Random.Range(0, 0.6f)).Time(AnimationComp._animationDuration).EaseType(iTween.EaseType.easeOutBack).IsLocal(true).Execute();
        }

        public void ShowInstructionsScreen()
        {
            Audio.Singleton.SFX.Play("Audio/Button");

            // Works as a toggle like the score board: null opens a new instruction screen, and
            // otherwise the open one is hidden and the reference dropped.
            if (instructionsView == null)
            {
                instructionsView = (InstructionsScreen)App.UI.ScreenFactory.CreateScreen(ScreenType.Instructions);

                // The page list comes from the screens that are active now, and the first matching
                // case wins. The main menu, player and score screens get the full seven-page set,
                // category choice gets one page, and question screens get one page for the current
                // question's kind.
                if (App.UI.ActiveScreenTypes.Contains(ScreenType.MainMenu) ||
                    App.UI.ActiveScreenTypes.Contains(ScreenType.PlayerOverview) ||
                    App.UI.ActiveScreenTypes.Contains(ScreenType.PlayerSelect) ||
                    App.UI.ActiveScreenTypes.Contains(ScreenType.ScoreBoard))
                {
                    instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() {InstructionPage.InstructionType.Inhoud,
                                                          InstructionPage.InstructionType.Doel,
                                                          InstructionPage.InstructionType.Spelelementen,
                                                          InstructionPage.InstructionType.PlatenVerdienen,
                                                          InstructionPage.InstructionType.VragenOpdrachten,
                                                          InstructionPage.InstructionType.MuziekVragen,
                                                          InstructionPage.InstructionType.DoeVragen};
                }

                else if (App.UI.ActiveScreenTypes.Contains(ScreenType.ChooseCategory))
                {
                    instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.ChooseCategory };
                }

                else if (App.UI.ActiveScreenTypes.Contains(ScreenType.ChallengePlayer_Challenge) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.Charades_Answer) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.Charades_Countdown) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.Charades_Instructions) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.Charades_Question) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.LookingGlass_Instructions) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.LookingGlass_Result) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.LookingGlass_Search) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.MultipleAudio_AudioPlayer) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.MultipleText_Answer) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.MultipleText_Question) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.MultipleVideo_VideoPlayer) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.RightOrWrong_Answer) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.RightOrWrong_Countdown) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.RightOrWrong_Instructions) ||
                         App.UI.ActiveScreenTypes.Contains(ScreenType.RightOrWrong_Question))
                {
                    // These question-screen cases read App.Flow.Question, so a question flow must
                    // be running whenever one of these screens is active. Types are matched by
                    // their ToString names in the order listed, and the first type found decides
                    // the page.
                    if (App.Flow.Question.question.types.Contains(QuestionType.MultipleText.ToString()))
                    {
                        instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.MuziekVragenMusic };
                    }
                    else if (App.Flow.Question.question.types.Contains(QuestionType.MultipleAudio.ToString()))
                    {
                        // For audio questions the modifier picks the page; if neither FillTheGap
                        // nor GuessTheIntro is present, no page list is assigned here.
                        if (App.Flow.Question.question.types.Contains(QuestionModifier.FillTheGap.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.MuziekVragenFillInTheBeep };
                        }
                        else if (App.Flow.Question.question.types.Contains(QuestionModifier.GuessTheIntro.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.MuziekVragenFindThatSong };
                        }
                    }
                    else if (App.Flow.Question.question.types.Contains(QuestionType.MultipleVideo.ToString()))
                    {
                        instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.MuziekVragenClip };
                    }
                    else if (App.Flow.Question.question.types.Contains(QuestionType.RightOrWrong.ToString()))
                    {
                        // Modifiers are checked in this order, so a question tagged with both
                        // BadTranslation and Anagram gets the BadTranslation page.
                        if (App.Flow.Question.question.types.Contains(QuestionModifier.BadTranslation.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.DoeVragenHitTranslator };
                        }
                        else if (App.Flow.Question.question.types.Contains(QuestionModifier.Cryptogram.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.DoeVragenCrypto };
                        }
                        else if (App.Flow.Question.question.types.Contains(QuestionModifier.Anagram.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.DoeVragenUnscramble };
                        }
                    }
                    else if (App.Flow.Question.question.types.Contains(QuestionType.ChallengePlayer.ToString()))
                    {
                        instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.MuziekVragenPickTheDJ };
                    }
                    else if (App.Flow.Question.question.types.Contains(QuestionType.LookingGlass.ToString()))
                    {
                        instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.DoeVragenFindThatArtist };
                    }
                    else if (App.Flow.Question.question.types.Contains(QuestionType.Charades.ToString()))
                    {
                        if (App.Flow.Question.question.types.Contains(QuestionModifier.Gesture.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.DoeVragenActOutASong };
                        }
                        else if (App.Flow.Question.question.types.Contains(QuestionModifier.Humming.ToString()))
                        {
                            instructionsView.instructionTypes = new List<InstructionPage.InstructionType>() { InstructionPage.InstructionType.DoeVragenMMMMMM };
                        }
                    }
                }

                instructionsView.instructionTypes.Add(InstructionPage.InstructionType.Copyright);

                instructionsView.Show();
                // Moving the screen to the last sibling makes Unity UI draw it above the other
                // children of its parent.
                instructionsView.transform.SetAsLastSibling();

            }
            else
            {
                // Closing clears the reference, so the next press builds a new screen instead of
                // reusing the hidden one.
                instructionsView.Hide();
                instructionsView = null;
            }
        }

        private IEnumerator StopTweens(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            // The second argument true makes the stop include this object's children as well as
            // the object itself.
            iTween.Stop(gameObject, true);
        }

    }
}
