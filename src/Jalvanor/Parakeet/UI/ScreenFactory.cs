/*
 * Turns a question type into an ordered list of screen types, and creates or reuses the
 * ScreenRenderer for each screen type. CreateScreen first takes a matching instance out of a pool
 * of deactivated screens, and clones a prefab from the editor-assigned ScreenPrefabs list only
 * when no instance is pooled. DestroyScreen deactivates a screen and puts it back in that pool
 * instead of destroying it. A screen handed to DestroyScreen can therefore come back from a later
 * CreateScreen call for the same type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalvanor.Parakeet.Core.Data;


namespace Jalvanor.Parakeet.UI 
{
    /// <summary>
    /// 	This is a factory singleton for your logic
    /// 
    /// 	You ask it for a ScreenModel for each screen position
    /// </summary>
    public sealed class ScreenFactory : MonoBehaviour, IScreenFactory
    {
        #region Members

        /// <summary>
        /// Prefabs to clone from, matched on their type field; CreateScreen logs an error and
        /// returns null while this list is null or empty.
        /// </summary>
        public List<ScreenRenderer> ScreenPrefabs = new List<ScreenRenderer>();
        /// <summary>
        /// Pool of deactivated screen instances, filled by DestroyScreen and drained by
        /// CreateScreen; it can hold several instances of one type.
        /// </summary>
        private List<ScreenRenderer> _screens = new List<ScreenRenderer>();

        /// <summary>
        /// Being volatile, a value written here by one thread is seen by other threads without
        /// stale caching.
        /// </summary>
        volatile static ScreenFactory _Instance;
        #endregion

        // Return screenflow for specified question type
        public List<ScreenType> ScreenFlowForQuestionType(QuestionType qtype)
        {
            // Each call builds a new list in the order the screens are shown, so callers can
            // change it freely; a type with no case gets null after an error is logged.
            List<ScreenType> screenTypes = null;
            switch (qtype)
            {
                case QuestionType.MultipleText:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.MultipleText_Question,
                        ScreenType.MultipleText_Answer
                    };
                break;

                // Video and audio flows put their player screen in front of the MultipleText
                // question and answer screens, e.g. MultipleVideo gives three entries: player,
                // question, answer.
                case QuestionType.MultipleVideo:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.MultipleVideo_VideoPlayer,
                        ScreenType.MultipleText_Question,
                        ScreenType.MultipleText_Answer
                    };
                break;
                
                case QuestionType.MultipleAudio:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.MultipleAudio_AudioPlayer, 
                        ScreenType.MultipleText_Question,
                        ScreenType.MultipleText_Answer
                    };
                break;

                case QuestionType.RightOrWrong:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.RightOrWrong_Instructions,
                        ScreenType.RightOrWrong_Countdown,
                        ScreenType.RightOrWrong_Answer
                    };
                break;
                
                // Charades ends on the RightOrWrong answer screen rather than on a screen of its
                // own.
                case QuestionType.Charades:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.Charades_Instructions,
                        ScreenType.Charades_Question,
                        ScreenType.Charades_Countdown,
                        ScreenType.RightOrWrong_Answer
                    };
                break;

                case QuestionType.LookingGlass:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.LookingGlass_Instructions,
                        ScreenType.LookingGlass_Search,
                        ScreenType.LookingGlass_Result
                    };
                break;

                // Challenge flows likewise reuse the MultipleText question and answer screens
                // after their own first screen.
                case QuestionType.ChallengePlayer:
                    screenTypes = new List<ScreenType>()
                    {
                        ScreenType.ChallengePlayer_Challenge,
                        ScreenType.MultipleText_Question,
                        ScreenType.MultipleText_Answer
                    };
                break;
                
                default:
                    Debug.LogError("ScreenFactory:ScreenFlowForQuestionType : no flow found for type " + qtype);
                break;
            }
            return screenTypes;
        }
		
        // Instantiate the ScreenPrefab of the specified type  
        public ScreenRenderer CreateScreen(ScreenType screenType) 
        {
            if ( ScreenPrefabs == null || ScreenPrefabs.Count == 0 )
            {
                Debug.LogError("ScreenFactory:CreateScreen : no ScreenPrefabs loaded! Make sure they are assigned in-editor!");
                return null;
            }

            ScreenRenderer chosenScreen = null;

            try
            {
                // List.Find returns the first pooled instance whose type matches, or null when
                // none does; any exception thrown while reading a pooled entry is swallowed, which
                // leaves chosenScreen null so a fresh instance is cloned.
                chosenScreen = _screens.Find(temp => temp.type == screenType);
            }
            catch (Exception)
            {
                // since the object has been destroyed, we can't access it => create a new one!
            }

            // A reused instance is reactivated, which runs its OnEnable again, and is taken out of
            // the pool so the same instance cannot be handed out twice.
            if ( chosenScreen != null ) 
            {
                // reuse existing instance
                chosenScreen.gameObject.SetActive(true);
                _screens.Remove(chosenScreen);
            }
            else
            {
                // create new instance
                foreach ( ScreenRenderer screen in ScreenPrefabs )
                {
                    if ( screen.type == screenType )
                    {
                        // The clone is parented to the scene object named RootCanvas without
                        // keeping its world position, then moved to the canvas origin at unit
                        // scale so it fills the canvas; GameObject.Find returns null when no
                        // object of that name exists, and reading .transform on that null then
                        // throws.
                        chosenScreen = Instantiate( screen ) as ScreenRenderer;
                        // position -- parent to rootcanvas and reset position to fill screen
                        chosenScreen.transform.SetParent( GameObject.Find("RootCanvas").transform, false );
                        chosenScreen.transform.localPosition = Vector3.zero;
                        chosenScreen.transform.localScale = Vector3.one;
                    }
                }
            }

            if ( chosenScreen != null )
            {
                return chosenScreen;
            }
            
            // Reached when neither the pool nor ScreenPrefabs holds a screen of this type.
            Debug.LogError("ScreenFactory:CreateScreen : no ScreenPrefab found for screenType " + screenType + ". Make sure it is assigned in-editor!");
            return null;
		}

        /// <summary>
        /// Hides the screen and pools it for CreateScreen instead of destroying it, so its state
        /// and its place under RootCanvas stay as they were.
        /// </summary>
        public void DestroyScreen(ScreenRenderer screen)
        {
            screen.gameObject.SetActive(false);
            _screens.Add(screen);
        }

        public void ScreenModelResetAll()
        {

        }
    }
}
