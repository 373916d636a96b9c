/*
 * Drives the star feedback around an answer. SetStart picks a color from the position of the
 * question's first correct answer. Show paints every star image with that color, animates the
 * element in and then starts a looping pulse on each star, while Update spins the back light as
 * long as the element is shown. SetStart must run before Show, because Show only copies the
 * current starColor.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Jalvanor.Parakeet.Utils {
    /// <summary>
    /// Animates the lines/stars around a feedback. 
    /// Set the same color as the correct answer in Start Anim.
    /// </summary>
    public class StarsUtil : IUIElement {

        public GameObject backLight;
        public List<UnityEngine.UI.Image> starImages = new List<UnityEngine.UI.Image>();
        public float rotationSpeed = 15.0f;

        [HideInInspector]
        public Color starColor = Color.black;


        // Constructor
        public StarsUtil() { }

        // Use this for initialization
        void Start() {
            if (backLight == null)
                Debug.LogWarning("StarsUtil:Start : Missing reference to background light. No light will be animated.");
        }

        // Update is called once per frame
        void Update() {
            // Rotate takes degrees, so a rotationSpeed of 15 turns the light 15 degrees per second
            // about the object's forward axis, in the negative direction.
            if (shown && backLight != null) {
                backLight.transform.Rotate(gameObject.transform.forward, -rotationSpeed * Time.deltaTime);
            }
        }


        public override void Show(bool forceShow = false) {
            foreach (var s in starImages)
                s.color = starColor;

            shown = true;
            animationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack, true, true);

            // The pulse is skipped when the parent is named Score_Frame; the delay of appear
            // duration plus 0.1 s lets the entry animation finish first.
            if(transform.parent.name != "Score_Frame")
                Invoke("StartStarAnimation", animationComp.AppearAnimDuration + 0.1f);
        }
        public override void Hide(bool forceHide = false) {
            shown = false;
            animationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack, true, true);
        }

        private void StartStarAnimation() {
            for (int i = 0; i < starImages.Count; i++) {
                // Every star except the one named BigStar_Back scales its parent by 0.7 and back
                // over 2 s, repeating in ping-pong.
                if (starImages[i].name != "BigStar_Back") {
                    iTween.ScaleBy(starImages[i].transform.parent.gameObject, iTween.Hash("time", 2.0f, "amount", Vector3.one * 0.7f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
                }
            }
        }

        // Called by customized UI Managers (ex: iCards_PopUp_Loader)
        public void SetStart() {
            animationComp.SetStartTransform(animationComp.transform);

            // index ends at the position of the first answer flagged correct; positions 0 to 2
            // each map to a fixed color, and any other position maps to black.
            int index = 0;
            for (; index < App.Flow.Question.question.answers.Count; index++) {
                if (App.Flow.Question.question.answers[index].isCorrect)
                    break;
            }

            // Color depending on index
            switch (index) {
                case 0: starColor = new Color(20.0f/255, 73.0f/255, 139.0f/255, 1.0f); break;
                case 1: starColor = new Color(239.0f/255, 46.0f/255, 51.0f/255, 1.0f); break;
                case 2: starColor = new Color(0.0f/255, 173.0f/255, 239.0f/255, 1.0f); break;
                default: starColor = Color.black; break;
            }
        }
    }
}
