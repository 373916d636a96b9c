using System.Collections.Generic;
using Jalvanor.Parakeet.Utils;
using UnityEngine;


namespace Jalvanor.Parakeet.UI 
{
    public class UserErrorDisplay : MonoBehaviour 
	{
        #region Members

        /// <summary>
		/// Need Instance reference
		/// </summary>
		private static UserErrorDisplay 		_instance = null;
        private List<PopupBehaviour> _alerts = new List<PopupBehaviour>();

        #endregion
        //------------

        #region Publics


		/// <summary>
		/// Shows the error in the center-middle-top.
		/// </summary>
		/// <param name="newError">New error.</param>
		public void ShowError( PopupBehaviour newError )
		{

            // First clear all empty errors
            _alerts.RemoveAll(popup => popup == null);

            // Add new error
            newError.popupDismissed = PopupClosed;
            _alerts.Add(newError);
            // If this is the first upcoming alert, we show it directly
            if ( !_alerts[0].gameObject.activeSelf )
            {
                _alerts[0].Show();
            }
        }

        public void ClearErrors()
        {
            for(int i=_alerts.Count -1; i >=0; i--)
            {
                iTween.Stop(_alerts[i].gameObject);
                Destroy(_alerts[i].gameObject);
                _alerts.RemoveAt( i );
            }
        }

        void PopupClosed()
        {
            if ( _alerts.Count > 0 )
            {
                _alerts.RemoveAt( 0 );
            }
            if ( _alerts.Count > 0 )
            {
		        _alerts[0].Show(); 
            }
        }
		#endregion
        //------------

        #region Static Properties
        /// <summary>
        /// Gets the singleton.
        /// whole point of this class is being a singleton and no Prefab.
        /// </summary>
        /// <value>The singleton.</value>
        public static UserErrorDisplay 
        Singleton
        {
            get
            {
                if (!CheckInstance())
                {
                    Debug.LogError("UserErrorDisplay:Singleton : UserErrorDisplay does not exist!");
                }
                    
                return _instance;
            }
            
        }
        
        /// <summary>
        /// Checks if instance is existing, if not creates a new object and attach this to it.
        /// </summary>
        /// <returns><c>true</c> if instance is existing <c>false</c> otherwise.</returns>
        protected static bool CheckInstance()
        {
            if( _instance != null )
            {
                return true;
            }
            else
            {
                UserErrorDisplay[] comp = FindObjectsOfType(typeof(UserErrorDisplay)) as UserErrorDisplay[];
                if( comp.Length == 0 )
                {
                    Debug.LogWarning("UserErrorDisplay:CheckInstance : UserErrorDisplay does not exist! Creating it...");

					//Let us first check if we have a singleton already in the scene...
					GameObject go = GameObject.Find("UserErrorDisplay");

					//In case this is already having a UserErrorDisplay Singleton initialized, we will only use the component to access the functions
					//Use case would be here: an empty GameObject, which is the singleton holder and one SingletonGameObject attached, which is already using the singleton directly
					if(go == null)
						go = new GameObject ("UserErrorDisplay");

					_instance = go.AddComponent<UserErrorDisplay>();
                    return true;
                }
                // We found it	
                if(comp.Length > 1)
                {
                    Debug.LogError("UserErrorDisplay:CheckInstance : UserErrorDisplay exists multiple times! "+comp.Length);
                }
                
                _instance = comp[0];
                return true;
                
            }
        }
        #endregion
	}
}
