namespace Jalvanor.Parakeet.UI
{
    using System.Collections;
    using Jalvanor.Parakeet.iCards.Xray;
    using Jalvanor.Parakeet.Flow;
    using Jalvanor.Thylacine.Commons.Managers;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Component that represents the xray game screen.
    /// This is the main xray game screen, with the grid in current scene and a timer.
    /// </summary>
    [RequireComponent(typeof(XRayBehaviour))]
    public class LookingGlass_Search : ScreenRenderer
    {
        /// <summary>
        /// Image grid covering screen
        /// </summary>
        public XRayBehaviour xRayScript;

        /// <summary>
        /// The list of images used to populate the grid.
        /// </summary>
        public ImageList imgList;

        /// <summary>
        /// The timer symbolized by a smiley bar
        /// </summary>
        public UITimer Timer;

        /// <summary>
        /// The image we are wanting to find.
        /// </summary>
        public Image WantedImage;

        /// <summary>
        /// The time for the timer.
        /// </summary>
        public float originalTime = 5f;

        /// <summary>
        /// The run time.
        /// </summary>
        public bool RunTime = true;

        /// <summary>
        /// The current time of the timer.
        /// </summary>
        protected float _time;

        /// <summary>
        /// Underlying question
        /// </summary>
        protected QuestionFlow qflow;

        /// <summary>
        /// The static wanted image recovered by every screen of the same xray game
        /// </summary>
        public static ImageData StaticWantedImage;
        
        /// <summary>
        /// The audio track for the countdown
        /// </summary>
        private AudioTrack timerAudioTrack;

      /// <summary>
      /// Setup game state
      /// </summary>
        protected override void Awake()
        {
            base.Awake();
            RunTime = true;
        }

        /// <summary>
        /// Resets when disabled
        /// </summary>
        protected void OnDisable()
        {
            if (timerAudioTrack != null)
            {
                timerAudioTrack.Stop();
                timerAudioTrack = null;
            }
        }


      /// <summary>
      /// Loads data for this screen
      /// </summary>
      /// <param name="question"></param>
        public override void LoadData(Jalvanor.Parakeet.Flow.QuestionFlow question) 
        {
            qflow = question;
        }

        /// <summary>
        /// Override Show()
        /// </summary>
        /// <param name="force"></param>
        public override void Show(bool force = false)
        {
            // setting the wanted image
            WantedImage.sprite = StaticWantedImage.sprite;

            if (shown && !force)
            {
                return;
            }
            gameObject.SetActive(true);
            shown = true;

            timerAudioTrack = (AudioTrack)Audio.Singleton.SFX.Play("Audio/Countdown");
            timerAudioTrack.Loop = true;

            App.UI.HUDMenu.RequestShow();

            App.UI.HideOthers(this);

            if (xRayScript != null && imgList != null)
            {
                xRayScript.GenerateGrid(imgList, StaticWantedImage);
                xRayScript.StartTracking();
            }
            else
            {
                Hide();
                
            }
        }

        /// <summary>
        /// Override Hide()
        /// </summary>
        /// <param name="force"></param>
        public override void Hide(bool force = false)
        {
            if(timerAudioTrack != null)
            {
                timerAudioTrack.Stop();
                timerAudioTrack = null;
            }

            if (!shown && !force)
            {
                return;
            }
            shown = false;

            // resets the timer
            _time = originalTime;

            if (xRayScript != null)
            {
                xRayScript.StopTracking();
            }

            StartCoroutine(DelayedHide());
        }

        /// <summary>
        /// Internal only >> destroys object after a small delay
        /// </summary>
        /// <returns></returns>
        private IEnumerator DelayedHide()
        {
            if (WantedImage != null)
            {
                WantedImage.material = WantedImage.defaultMaterial;
                iTween.ScaleTo(gameObject, Vector3.one * 3, 1f);
            }
            yield return new WaitForSeconds(2f);

            if (onContinue != null)
                onContinue(this);
            
            Destroy(gameObject);
        }

        /// <summary>
        /// Show the next screen in the LookingGlass_Search sub-flow
        /// </summary>
        public void FoundImage()
        {
            Continue(true);
        }

        /// <summary>
        /// Show the next screen in the LookingGlass_Search sub-flow
        /// </summary>
        public void TimerRanOut()
        {
            Continue(false);
        }

        /// <summary>
        /// Show the next screen in the LookingGlass_Search sub-flow
        /// </summary>
        private void Continue(bool foundImage)
        {
            Destroy(gameObject);

            LookingGlass_Result.FoundRecord = foundImage;
            if (onContinue != null)
                onContinue(this);
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        public void Start()
        {
            _time = originalTime;
            if (xRayScript == null)
                xRayScript = gameObject.GetComponent<XRayBehaviour>();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            if (RunTime)
            {
                _time -= Time.deltaTime;
                float progress = 1f - (originalTime - _time) / originalTime;

                Timer.SetProgress(progress);
            }

            if (_time <= 0f)
            {
                TimerRanOut();
            }
        }
    }
}
