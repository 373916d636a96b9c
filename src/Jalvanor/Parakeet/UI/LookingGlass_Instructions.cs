namespace Jalvanor.Parakeet.UI
{
    using Jalvanor.Parakeet.iCards.Xray;
    using Jalvanor.Thylacine.Commons.Managers;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Component for the looking glass instructions menu. 
    /// The screen where a random image is chosen and user has to start the game
    /// </summary>
    public class LookingGlass_Instructions : ScreenRenderer
    {
        /// <summary>
        /// The image that will be randomly chosen to find in the looking glass game.
        /// </summary>
        public ImageList imgList;

        /// <summary>
        /// The wanted image.
        /// </summary>
        public Image WantedImage;

        /// <summary>
        /// The instructions label.
        /// </summary>
        public LocalizedText InstructionsLabel;

        /// <summary>
        /// Underlying question
        /// </summary>
        protected Flow.QuestionFlow qflow;

      /// <summary>
      /// Override LoadData()
      /// </summary>
      /// <param name="question"></param>
      public override void LoadData(Jalvanor.Parakeet.Flow.QuestionFlow question) 
        {
            qflow = question;
        }

        /// <summary>
        /// Unloads un-used resources when Enabled
        /// </summary>
        protected void OnEnable()
        {
            base.OnEnable();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Override Show()
        /// </summary>
        /// <param name="force"></param>
        public override void Show(bool force = false)
        {
            // setting the wanted image
            LookingGlass_Search.StaticWantedImage = imgList.imageDatas[Random.Range(0, imgList.imageDatas.Count)];
            Debug.Log("LookingGlass : new wanted image = " + LookingGlass_Search.StaticWantedImage.name);

            if (WantedImage != null)
                WantedImage.sprite = LookingGlass_Search.StaticWantedImage.sprite;

            shown = true;

            App.UI.HUDMenu.RequestShow();
            App.UI.PlayerIndicators.RequestShow();

            App.UI.HideOthers(this);

            AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack, true, true);

            App.PlayerMgr.CurrentPlayer.indicator.Activate();
            App.PlayerMgr.ShowPlayingPlayers();

            InstructionsLabel.enabled = false;
            InstructionsLabel.GetComponentInChildren<Text>().text = string.Format(LanguageManager.Singleton.GetValue("lookingglass.instructions"), App.PlayerMgr.CurrentPlayer.id);
        }

        /// <summary>
        /// Override Hide()
        /// </summary>
        /// <param name="force"></param>
        public override void Hide(bool force = false)
        {
            shown = false;
            AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack, true, true);
            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
        }

        /// <summary>
        /// Bound to the 'Start' button when user pressed and ready to startup the game
        /// </summary>
        public void StartButtonPressed()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            if (onContinue != null)
                onContinue(this);
        }
    }
}
