namespace Jalvanor.Parakeet.UI
{
    using UnityEngine;

    /// <summary>
    /// Loading screen when downloading content
    /// </summary>
    public class LoadingScreen : IUIElement
    {
        /// <summary>
        /// The game object representing the load symbol
        /// </summary>
        public GameObject loadSymbol;

        /// <summary>
        /// Speed of rotation of the Game Object that symbolizes the loading symbol
        /// </summary>
        public float rotationSpeed = 10f;

        /// <summary>
        /// Fixed update loop to constantly rotate the load symbol
        /// </summary>
        private void FixedUpdate()
        {
            if (loadSymbol != null)
            {
                loadSymbol.transform.Rotate(loadSymbol.transform.forward, -Mathf.Abs(rotationSpeed * Time.deltaTime));
            }
        }

        /// <summary>
        /// Override to show the loading screen element
        /// </summary>
        /// <param name="forceShow">If set to <c>true</c> force show.</param>
        public override void Show(bool forceShow = false)
        {
            animationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack, true, true);
        }

        /// <summary>
        /// Override to hide the loading screen element
        /// </summary>
        /// <param name="forceHide">If set to <c>true</c> force hide.</param>
        public override void Hide(bool forceHide = false)
        {
            animationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack, true, true);
        }
    }
}
