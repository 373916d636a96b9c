/*
 * Tracks whether a test URL can be reached and whether offline mode was forced, and reports the
 * result through static events. Singleton lazily creates a GameObject that survives scene loads
 * and hosts the component. Both check methods set _internetConnection from the WWW error state.
 * They raise OnInternetCheckComplete after every check, and OnConnectivityChange only when the
 * combined Connectivity value differs from its value before the check. Resuming the app starts an
 * asynchronous recheck.
 */
using UnityEngine;
using System.Collections;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine.Networking;

namespace Jalvanor.Thylacine.Commons.Managers
{
    public class ConnectivityManager : MonoBehaviour
    {
        public delegate void InternetCheckComplete();

        public delegate void ConnectivityChange();

        /// <summary>
        /// The events are static, so subscribers do not need a reference to the singleton.
        /// </summary>
        public static event InternetCheckComplete OnInternetCheckComplete;

        public static event ConnectivityChange OnConnectivityChange;

        private static GameObject _connectivityGameObject;
        private bool _initialized;

        private bool _internetConnection;
        private bool _forcedOffline;

        private static ConnectivityManager _singleton = null;

        /// <summary>
        /// Can be replaced through ConnectivityUrl. A null or empty value makes every check report
        /// no connection without sending a request.
        /// </summary>
        private string _connectivityUrl = "http://www.google.com";

        public static ConnectivityManager Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _connectivityGameObject = new GameObject("ConnectivityManager");
                    _singleton = _connectivityGameObject.AddComponent<ConnectivityManager>();
                    DontDestroyOnLoad(_connectivityGameObject);
                }

                return _singleton;
            }
        }

        public string ConnectivityUrl
        {
            get { return _connectivityUrl; }
            set { _connectivityUrl = value; }
        }

        public bool InternetConnection
        {
            get { return _internetConnection; }
        }

        /// <summary>
        /// Setting this raises no event. A change only becomes visible to OnConnectivityChange at
        /// the next check, because that comparison happens inside the checks.
        /// </summary>
        public bool ForcedOffline    
        {
            get { return _forcedOffline; }
            set { _forcedOffline = value; }
        }

        public bool Connectivity
        {
            // Both conditions are required: a reachable URL with ForcedOffline set still gives
            // false.
            get { return _internetConnection && !_forcedOffline; }
        }

        /// <summary>
        /// Checks for internet connection.
        /// </summary>
        public void CheckForInternetConnectionSync()
        {
            // This snapshot is taken before the check so that the change event fires only on an
            // actual flip.
            var previousConnectivityState = Connectivity;

            if (string.IsNullOrEmpty( ConnectivityUrl ))
            {
                _internetConnection = false;
            }
            else
            {
                using (var www = new WWW(ConnectivityUrl))
                {
                    // A request is not done in the frame that made it, and until then its error is
                    // empty; only a finished request without an error shows a connection.
                    if (www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        _internetConnection = true;
                    }
                    else
                    {
                        _internetConnection = false;
                    }
                }
            }

            if (OnInternetCheckComplete != null)
            {
                OnInternetCheckComplete();
            }

            if (previousConnectivityState != Connectivity && OnConnectivityChange != null)
            {
                OnConnectivityChange();
            }
        }

        /// <summary>
        /// Checks for internet connection async.
        /// </summary>
        public void CheckForInternetConnectionAsync()
        {
            StartCoroutine(CheckForInternetConnectionAsyncCoroutine());
        }

        /// <summary>
        /// Coroutine for checking internet connection async.
        /// </summary>
        /// <returns>The for internet connection async coroutine.</returns>
        private IEnumerator CheckForInternetConnectionAsyncCoroutine()
        {
            var previousConnectivityState = Connectivity;

            if (string.IsNullOrEmpty( ConnectivityUrl ))
            {
                _internetConnection = false;
            }
            else
            {
                using (var www = new WWW(ConnectivityUrl))
                {
                    // The coroutine polls once per frame, so its events fire at least a frame
                    // after CheckForInternetConnectionAsync returns.
                    while (!www.isDone)
                    {
                        yield return null;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        _internetConnection = true;
                    }
                    else
                    {
                        _internetConnection = false;
                    }
                }
            }

            if (OnInternetCheckComplete != null)
            {
                OnInternetCheckComplete();
            }

            if (previousConnectivityState != Connectivity && OnConnectivityChange != null)
            {
                OnConnectivityChange();
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes false when the app resumes, and the state is rechecked then because the
            // network may have changed while it was paused.
            if (pauseStatus == false)
            {
                CheckForInternetConnectionAsync();
            }
        }
    }
}
