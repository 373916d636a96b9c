/*
 * Shows the instruction text for a right-or-wrong question, chosen from its collection's
 * modifiers, and closes when the start button is tapped. LoadData must store the QuestionFlow
 * before Show reads it. BadTranslation takes priority over Anagram or Cryptogram. Each sets a
 * localized message that includes the current player's id and plays a matching clip. If no
 * modifier matches, the text and audio are left unchanged.
 */
using System;
using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
#pragma warning disable 219
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Utils;

using Jalvanor.Thylacine.Commons.Util;

/// <summary>
/// This is the Instructions part of the "Right or Wrong" question type class. 
/// 
/// Notes:
/// 1) Scene Related: This screen renderer must live in a scene or in a prefab.
/// 2) Coding Related: You do not need to instantiate this prefab.  The app creates them on its own with the "Instructions" type is requested from the app.CreateScreen() function.
/// 
/// </summary>
/// 

namespace Jalvanor.Parakeet.UI
{
    public class RightOrWrong_Instructions : ScreenRenderer
    {

        #region UnityEditor Accessible Variables

        public LocalizedText questionText;

        public RectTransform myTransform;
        #endregion UnityEditor Accessible Variables


        #region Class Variables

        protected QuestionFlow qflow;

        #endregion Class Variables


        #region Functions

        protected override void Awake()
        {
            base.Awake();


            if (questionText == null)
            {
                Debug.LogWarning("WARNING: RightOrWrong_Instructions.cs: Awake(): Parameter 'questionText' was not set! Using default...");
                // Fallback finds the text by child name, so renaming that child breaks it when the
                // field is unassigned.
                questionText = transform.FindChild("Text_Question").GetComponent<LocalizedText>();
            }

            if (myTransform == null)
            {
                // Defaults to this object's own RectTransform, which UpdateAnchoredPosition moves.
                myTransform = GetComponent<RectTransform>();
            }
        }


        public override void LoadData(QuestionFlow question)
        {
            qflow = question;
        }


        public override void Show(bool force = false)
        {
            if (shown && !force)
                return;
            shown = true;


            App.UI.HUDMenu.RequestShow();
            App.UI.PlayerIndicators.RequestShow();
            App.UI.HideOthers(this);

            AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);


            // The modifiers are matched as strings against QuestionModifier names, so the data's
            // type strings must equal those enum names exactly.
            var collections = qflow.question.collection.types;

            if (collections.Contains(QuestionModifier.BadTranslation.ToString()))
            {
                // Format placeholder {0} gets the current player's id.
                questionText.LocalizedCustomText = string.Format(LanguageManager.Singleton.GetValue("rightwrong.instructions.badtranslation"), App.PlayerMgr.CurrentPlayer.id);

                AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.BadTranslation);

            }
			else if (collections.Contains(QuestionModifier.Anagram.ToString()) || collections.Contains(QuestionModifier.Cryptogram.ToString()))
            {
                // Stays empty unless the lowercased collection name contains one of the two fixed
                // substrings; the first match wins.
                var questionType = string.Empty;

				AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.AnagramCryptoGram);

				if (qflow.question.collection.name.ToLower().Contains("artiesten"))
                {
                    questionType = LanguageManager.Singleton.GetValue("rightwrong.instructions.artist");
                }
                else if (qflow.question.collection.name.ToLower().Contains("nummers"))
                {
                    questionType = LanguageManager.Singleton.GetValue("rightwrong.instructions.title");
                }

                // With no match the error is logged and questionText keeps its previous content,
                // although the clip has already played.
                if (string.IsNullOrEmpty(questionType))
                {
                    Debug.LogError("ERROR: RightOrWrong_Instructions: Show(): Could not find anything to look for!");
                }
                else
                {
                    questionText.LocalizedCustomText = string.Format(LanguageManager.Singleton.GetValue("rightwrong.instructions.cryptoanagram"), App.PlayerMgr.CurrentPlayer.id, questionType);
                }
            }
        }

        public override void Hide(bool force = false)
        {
            if (!shown && !force)
                return;
            shown = false;


            AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack);

            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
        }


        public void OnTapStartButton()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            Hide(false);
        }


        /// <summary>
        /// Sets the full 3D anchored position, including z.
        /// </summary>
        public void UpdateAnchoredPosition(Vector3 position)
        {
            myTransform.anchoredPosition3D = position;
        }

        #endregion Functions
    }
}
