using UnityEngine;
using UnityEngine.UI;

using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Debugging {
	public class MovieOverlay : MonoBehaviour {
		protected GameObject loadingIndicator;
		
		protected DownloadObject currentDownload;
		public bool overlayVisible;
		
		protected string messageBase = string.Empty;
		protected string messageSuffix = string.Empty;

		public bool addFilePrefx = true;

		#region INSTANCE
		private static MovieOverlay instance = null;
		#endregion INSTANCE
		
		public void Play(string url, int version = 1) {
			Debug.Log("MovieOverlay:Play : playing " + url + " v" + version);
			
			// The cache check uses the same url and version as the download, so a hit skips the
			// progress screen entirely.
			if (SharedCachingManager.DoesFileExistInCache(url, version)) {
				Debug.Log("MovieOverlay:Play : file exists in cache, playing directly! " + url + " v" + version);
				// Plays from the path the cache derives from this url and version.
				PlayFromCache(SharedCachingManager.GetHashedCachePath(url, version));
			} else {
				Debug.Log("MovieOverlay:Play : file did not exist in cache, downloading and showing progress screen! " + url + " v" + version);
				
				// Cancel before starting so an older download's callbacks cannot overwrite this
				// progress message.
				CancelCurrentDownload();
				currentDownload = SharedCachingManager.Singleton.LoadFromCacheOrDownload(url, version, SharedCachingType.VIDEO);
				currentDownload.Subscribe(OnDownloadProgress, null, OnDownloadError, OnDownloadComplete);
				
				messageBase = LanguageManager.Singleton.GetValue("movie.download.progress");
				messageSuffix = "0%";
				
				Show();
			}
		}
		
		protected void Show() {
			overlayVisible = true;
		}
		
		/// <summary>
		/// Only the download is stopped and unsubscribed; this overlay holds no track to drop.
		/// </summary>
		protected void CancelCurrentDownload() {
			if (currentDownload != null) {
				Debug.Log("MovieOverlay:CancelCurrentDownload : Cancelling previous download : " + currentDownload.CachePath);
				currentDownload.Stop();
				currentDownload.Unsubscribe(OnDownloadProgress, null, OnDownloadError, OnDownloadComplete);
				currentDownload = null;
			}
		}
		
		protected void OnBackButtonTapped() {
			Hide();
		}

		protected void OnDownloadProgress(float progress) {
			if (currentDownload == null) {
				Debug.LogError("MovieOverlay:OnDownloadProgress : no currentDownload known!");
				return;
			}
			
			// The fraction is truncated: 0.5 shows "50%" and 0.999 shows "99%".
			messageSuffix = (int)(progress * 100) + "%";
		}
		
		protected void OnDownloadError(string error) {
			if (currentDownload == null) {
				Debug.LogError("MovieOverlay:OnDownloadError : no currentDownload known!");
				return;
			}
			
			Debug.LogError("MovieOverlay:OnDownloadError : Download had error : " + error);
			// The overlay stays visible and shows the error until Stop is pressed.
			CancelCurrentDownload();
			messageBase = LanguageManager.Singleton.GetValue("error.movie.notfound");
			messageSuffix = string.Empty;
		}
		
		protected void OnDownloadComplete(WWW www) {
			if (currentDownload == null) {
				Debug.LogError("MovieOverlay:OnDownloadComplete : no currentDownload known!");
				return;
			}
			
			Debug.Log("MovieOverlay:OnDownloadComplete : Download completed successfully. Playing from cache! " + currentDownload.CachePath);
			
			messageBase = LanguageManager.Singleton.GetValue("movie.download.success");
			messageSuffix = string.Empty;

			// The argument is read before PlayFromCache runs Hide, which cancels the download and
			// clears currentDownload.
			PlayFromCache(currentDownload.CachePath);
		}

		public void Hide() {
			Debug.Log("MovieOverlay:Hide : Hiding movie overlay");
			overlayVisible = false;

			CancelCurrentDownload();
		}
		
		/// <summary>
		/// Public so a path can be played directly, as VideoPlaybackUI does with a bare file name.
		/// </summary>
		public void PlayFromCache(string cachePath) {
			Debug.Log("MovieOverlay:PlayFromCache : Playing movie from cache : " + cachePath);
			
			// Hides the overlay and cancels any download before the full-screen player takes over.
			Hide();

			if (addFilePrefx) {
				Handheld.PlayFullScreenMovie("file://" + cachePath);
			} else {
				Handheld.PlayFullScreenMovie(cachePath);
			}
		}
		
		public void OnGUI() {
			if (!overlayVisible) {
				return;
			}
			
			// The same 400 by 200 box centred on screen as the audio overlay.
			GUILayout.BeginArea(new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200));
			GUILayout.TextField(messageBase + " " + messageSuffix);
			
			GUILayout.Space(100);
			if (GUILayout.Button("\nStop\n")) {
				Hide();
			}

			GUILayout.EndArea();
		}

		#region INSTANCE
		/// <summary>
		/// On first use, finds the MovieOverlay in the scene and keeps its object across scene
		/// loads. If none exists, logs an error and returns null.
		/// </summary>
		public static MovieOverlay Singleton {
			get {
				if (instance == null) {
					instance = GameObject.FindObjectOfType<MovieOverlay>();
					if (instance == null) {
						Debug.LogError("MovieOverlay:Singleton : no MovieOverlay found! Make sure it exists in the scene at build time!");
					} else {
						DontDestroyOnLoad(instance.gameObject);
					}
				}

				return instance;
			}
		}
		
		/// <summary>
		/// Never searches the scene, so it is false until OnEnable or Singleton has set the
		/// instance.
		/// </summary>
		public static bool Exists() {
			return instance != null;
		}

		/// <summary>
		/// The first overlay enabled becomes the instance. Any duplicate destroys its own object.
		/// </summary>
		protected void OnEnable() {
			if (instance == null) {
				instance = this;
				DontDestroyOnLoad(instance.gameObject);
			}
			
			if (this != instance) {
				Debug.LogWarning("MovieOverlay:OnEnable : found 2 MovieOverlays in the scene! Keeping the other one. " + gameObject.GetInstanceID() + " gone,  " + instance.gameObject.GetInstanceID() + " stays");
				Destroy(gameObject);
			}
		}
		#endregion INSTANCE
	}
}
