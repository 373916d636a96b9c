/*
 * Gives the rest of the app one place to reach scene UI. It toggles a single full-canvas loading
 * overlay together with the App state, finds and caches scene components such as the ScreenFactory
 * and HUD parts, spawns popups and screen fragments on top of RootCanvas, and applies show
 * requests across all active IUIElements in one pass. The loading overlay is kept in a static
 * field, so every UISystem shares it; it is instantiated once and afterwards only switched on and
 * off. Popups built by DisplayPopup are queued through UserErrorDisplay, which shows them one at a
 * time, while fragments from DisplayFragment are initialized and left to run on their own.
 */
using System;
using System.Collections.Generic;
using Jalvanor.Parakeet.UI.HUD;
using UnityEngine;
using Jalvanor.Thylacine.Commons.Managers;


namespace Jalvanor.Parakeet.UI 
{
    public class UISystem : MonoBehaviour
	{
        #region Members
        /// <summary>
        /// use this to activate a loading screen
        /// </summary>
        public bool showLoadingScreen;
        /// <summary>
        /// Prefab for the overlay; if it is left unassigned, the first ShowLoadingScreen loads
        /// Prefabs/LoadingScreen from Resources and stores it here.
        /// </summary>
        public GameObject loadingScreen;
        /// <summary>
        /// Static, so all UISystem instances share one overlay; once this is set, later calls
        /// reactivate the overlay rather than instantiating it again.
        /// </summary>
        private static GameObject _activeLoadingScreen = null;
        /// <summary>
        /// Show the loading screen.
        /// </summary>
        public void ShowLoadingScreen (){
            
            // The App state switches to Loading on every call, even when the overlay is already
            // visible; HideLoadingScreen switches it back to Running.
            App.Singleton.ChangeState(App.State.Loading);
            
            showLoadingScreen = true;

            if(_activeLoadingScreen == null)
            {
                if (loadingScreen == null)
                    loadingScreen = Resources.Load("Prefabs/LoadingScreen") as GameObject;

                
                    // The new overlay is placed under RootCanvas and made its last sibling so it
                    // draws over the canvas children that already exist, then given unit scale and
                    // the canvas's sizeDelta.
                    _activeLoadingScreen = Instantiate(loadingScreen, RootCanvas.Instance.transform.position, Quaternion.identity) as GameObject;
                    _activeLoadingScreen.transform.SetParent(RootCanvas.Instance.transform);
                    _activeLoadingScreen.transform.SetAsLastSibling();
                    _activeLoadingScreen.transform.localScale = Vector3.one;
                    // Offsets are cleared and both anchors are pinned to the bottom-left corner,
                    // so the sizeDelta set next becomes the overlay's full width and height.
                    _activeLoadingScreen.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                    _activeLoadingScreen.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                    _activeLoadingScreen.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                    _activeLoadingScreen.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
                    _activeLoadingScreen.GetComponent<RectTransform>().sizeDelta = RootCanvas.Instance.GetComponent<RectTransform>().sizeDelta;
                   
                    // Show on the LoadingScreen component is called only on first creation; the
                    // else branch below just reactivates the object.
                    _activeLoadingScreen.GetComponent<LoadingScreen>().Show();
                
                
                
            }else{
                _activeLoadingScreen.gameObject.SetActive(true);  
            }
        }            
        /// <summary>
		///  Hide the loading screen
		/// </summary>
        public void HideLoadingScreen ()
        {
            showLoadingScreen= false;

            // Hide is called on the LoadingScreen component and the object is deactivated at once,
            // but it is kept for the next ShowLoadingScreen.
            if ( _activeLoadingScreen != null)
            {      
                _activeLoadingScreen.GetComponent<LoadingScreen>().Hide();
                _activeLoadingScreen.gameObject.SetActive(false);
            }

            // Running is set even when no overlay was ever created.
            App.Singleton.ChangeState(App.State.Running);
        }

        /// <summary>
        /// Each of the following properties uses the inspector reference if it is set, otherwise
        /// searches the scene with FindObjectOfType and caches the result; on a miss it logs an
        /// error, returns null and searches again on the next access.
        /// </summary>
        [SerializeField] protected ScreenFactory _screenFactory;
        public ScreenFactory ScreenFactory {
            get {
                // Unity's overloaded null check also treats a destroyed component as null, so a
                // destroyed factory triggers a fresh search.
                if ( _screenFactory == null )
                {
                    _screenFactory = FindObjectOfType<ScreenFactory>();

                    if ( _screenFactory == null )
                    {
                        Debug.LogError("UISystem:ScreenFactory_get : no ScreenFactory found in this scene! Make sure it exists at compile time!");
                    }
                }
                return _screenFactory;
            }
        }

        [SerializeField] protected HUDMenu _hudMenu;
        public HUDMenu HUDMenu {
            get {
                if ( _hudMenu == null )
                {
                    _hudMenu = FindObjectOfType<HUDMenu>();

                    if ( _hudMenu == null )
                    {
                        Debug.LogError("UISystem:HUDMenu_get : no HUDMenu found in this scene! Make sure it exists at compile time!");
                    }
                }
                return _hudMenu;
            }
        }

        [SerializeField] protected NewPlayerIndicators _playerIndicators;
        public NewPlayerIndicators PlayerIndicators {
            get {
                if ( _playerIndicators == null )
                {
                    _playerIndicators = FindObjectOfType<NewPlayerIndicators>();

                    if ( _playerIndicators == null )
                    {
                        Debug.LogError("UISystem:PlayerIndicators_get : no PlayerIndicators found in this scene! Make sure it exists at compile time!");
                    }
                }
                return _playerIndicators;
            }
        }

        [SerializeField] protected TouchcodePanel _touchcodePanel;
        public TouchcodePanel TouchcodePanel 
        {
            get 
            {
                if (_touchcodePanel == null)
                {
                    _touchcodePanel = FindObjectOfType<TouchcodePanel>();
                    if (_touchcodePanel == null)
                    {
                        Debug.LogError("UISystem:TouchcodePanel_get : no TouchcodePanel found in this scene! Make sure it exists at compile time!");    
                    }
                }
                return _touchcodePanel;
            }
        }

        [SerializeField] protected PlayerScoreSmall _playerScoreSmall;
        public PlayerScoreSmall PlayerScoreSmall 
        {
            get 
            {
                if (_playerScoreSmall == null)
                {
                    _playerScoreSmall = FindObjectOfType<PlayerScoreSmall>();
                    if (_playerScoreSmall == null)
                    {
                        Debug.LogError("UISystem:PlayerScoreSmall_get : no PlayerScoreSmall found in this scene! Make sure it exists at compile time!");    
                    }
                }
                return _playerScoreSmall;
            }
        }

        public static bool popupShowing;
        /// <summary>
        /// Must carry a PopupBehaviour component; DisplayPopup logs an error and returns when this
        /// field is unassigned.
        /// </summary>
        public GameObject errorPrefab;
        /// <summary>
        /// Must carry a ScreenPopup component; DisplayFragment destroys the fresh instance when it
        /// does not.
        /// </summary>
        public GameObject screenPopupPrefab;


        /// <summary>
        /// Builds the new error box on top, and force ok button and fill in 
        /// the texts, the player needs to accept before going on.
        /// </summary>
        /// <param name="errorTitleKey">Error title key.</param>
        /// <param name="errorMessageKey">Error message key.</param>
        public void DisplayPopup(string errorTitleKey = "error.title.default", string errorMessageKey = "error.message.default",
                                 DismissPopup onDismissFunc = null, Action onCancelFunc = null, params string[] buttons)
        {
            if (errorPrefab == null) 
            {
                Debug.LogError("UISystem:DisplayError : Cannot display error, since no prefab to instantiate from.");
                return;
            }
            
            // The popup is created at the canvas position, named after the localized title, and
            // made the canvas's last sibling so it sits above the children added before it,
            // including the loading overlay.
            GameObject errorObject = Instantiate(errorPrefab, RootCanvas.Instance.transform.position, Quaternion.identity) as GameObject;
            errorObject.name = LanguageManager.Singleton.GetValue(errorTitleKey);
            errorObject.transform.SetParent(RootCanvas.Instance.transform);
            errorObject.transform.SetAsLastSibling();
            // Only sizeDelta is copied from the canvas; anchors and scale stay as the prefab
            // defines them.
            errorObject.GetComponent<RectTransform>().sizeDelta = RootCanvas.Instance.GetComponent<RectTransform>().sizeDelta;

            PopupBehaviour popupBeh = errorObject.GetComponent<PopupBehaviour>();

            if (popupBeh == null) 
            {
                Debug.LogError("UISystem:DisplayError : Cannot display error, since no Popupbehaviour on errorPrefab.");
                return;
            }

            // The dismiss and cancel callbacks and the button labels go to the popup;
            // UserErrorDisplay then appends it to its queue and shows it at once only when the
            // first queued popup is inactive, otherwise it waits until the popups ahead of it are
            // dismissed.
            popupBeh.Initialize(errorTitleKey, errorMessageKey, onDismissFunc, onCancelFunc, buttons);
            UserErrorDisplay.Singleton.ShowError(popupBeh);
        }
        public void DisplayFragment(ScreenPopup.ScreenPopupType popupType = ScreenPopup.ScreenPopupType.NONE, string url = "", string title = "", Action onCloseFunc = null)
        {
            if ( screenPopupPrefab == null ) 
            {
                Debug.LogError("UISystem:DisplayScreenPopup : Cannot display screen popup, since no prefab to instantiate from.");
                return;
            }

            GameObject screenPopupObject = Instantiate(screenPopupPrefab, RootCanvas.Instance.transform.position, Quaternion.identity) as GameObject;
            // popupType.ToString() is used as the localization key for the object's name.
            screenPopupObject.name = LanguageManager.Singleton.GetValue(popupType.ToString());
            screenPopupObject.transform.SetParent(RootCanvas.Instance.transform);
            screenPopupObject.transform.SetAsLastSibling();
            // Unlike DisplayPopup, this also resets the scale to one after reparenting.
            screenPopupObject.transform.localScale = Vector3.one;
                Debug.Log("UISystem:DisplayScreenPopup : TODO => FIX THIS PROPERLY: rect before: " + screenPopupObject.GetComponent<RectTransform>().sizeDelta);
            screenPopupObject.GetComponent<RectTransform>().sizeDelta = RootCanvas.Instance.GetComponent<RectTransform>().sizeDelta;
                Debug.Log("UISystem:DisplayScreenPopup : TODO => FIX THIS PROPERLY: rect after: " + screenPopupObject.GetComponent<RectTransform>().sizeDelta);

            ScreenPopup screenPopup = screenPopupObject.GetComponent<ScreenPopup>();

            if ( screenPopup == null ) 
            {
                Debug.LogError("UISystem:DisplayScreenPopup : Cannot display screen popup, since no Popupbehaviour on errorPrefab.");
                // Clean up wrongly instantiated popup object.
                iTween.Stop(screenPopupObject.gameObject);
                Destroy (screenPopupObject.gameObject);
                return;
            }

            // The url, title and close callback go straight to the popup; nothing queues
            // fragments, so several can be open at once.
            screenPopup.Initialize(popupType, url, title, onCloseFunc);
        }

        /// <summary>
        /// Clears showRequested on every active IUIElement; FindObjectsOfType skips inactive
        /// objects, so requests on inactive elements survive.
        /// </summary>
        public void ResetElements()
        {
            // Needed to hide generated popups correctly.
            IUIElement[] elements = FindObjectsOfType<IUIElement>();
           
            foreach (IUIElement element in elements)
            {
                element.showRequested=false;
            }
        }
        
        /// <summary>
        /// Hides all other UI elements, except those that requested to be shown.
        /// The caller itself is left untouched.
        /// </summary>
        public void HideOthers(IUIElement caller)
        {
            // Needed to hide generated popups correctly.
            IUIElement[] elements = FindObjectsOfType<IUIElement>();
           
            // Every other active element is hidden unless it asked to be shown, in which case it
            // is shown and its request is cleared, so a request lasts for only one HideOthers
            // pass; e.g. with A as the caller, B requested and C not, B is shown, C is hidden and
            // A is untouched.
            foreach (IUIElement element in elements)
            {
                if ( element == caller )
                {
                    continue;
                }
 
                if (!element.showRequested)
                {
                    element.Hide();
                }else{
                    element.Show();
                    element.showRequested = false;
                }
            }
        }
        /// <summary>
        /// Reads the types of the active ScreenRenderers under RootCanvas; screens pooled by
        /// ScreenFactory.DestroyScreen are inactive and so are left out. Returns null when
        /// RootCanvas is missing and an empty list when no screen is active.
        /// </summary>
        public List<ScreenType> ActiveScreenTypes
        {
            get
            {
                GameObject container = GameObject.Find("RootCanvas"); 
                if ( container != null )
                {
                    List<ScreenType> returnableTypes = new List<ScreenType>();
                    // Get all all ScreenRenderers that are currently active and return their types!
                    ScreenRenderer[] screens = container.GetComponentsInChildren<ScreenRenderer>(false);
                    foreach ( ScreenRenderer screen in screens )
                    {
                        returnableTypes.Add( screen.type );
                    }
                    return returnableTypes;
                }
                else
                {
                    return null;  
                }
            }
        }
        #endregion
    }
}
