/*
 * Fetches an audio clip through the shared cache and shows a centred IMGUI box with a localized
 * progress or error message. It then plays the clip on the Custom1 audio channel and shows how far
 * playback has got. Play starts a new download and subscribes four callbacks. Each callback
 * returns early once currentDownload is cleared, so only the live download changes the message.
 * Hide stops the track and cancels the download. The singleton keeps one overlay alive across
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Debugging {
	public class AudioOverlay : MonoBehaviour {
		protected GameObject loadingIndicator;
		
		protected DownloadObject currentDownload;
		/// <summary>
		/// Read by OnGUI here and by VideoPlaybackUI, which hides its test list while this is true.
		/// </summary>
		public bool overlayVisible;
		
		/// <summary>
		/// OnGUI shows messageBase and messageSuffix joined by a space: the status text first, then
		/// a percentage or the play position.
		/// </summary>
		protected string messageBase = string.Empty;
		protected string messageSuffix = string.Empty;
		
		/// <summary>
		/// Set only when a download completes and playback starts; cleared on cancel so OnGUI stops
		/// drawing the play position.
		/// </summary>
		IAudioTrack currentTrack;

		#region INSTANCE
		private static AudioOverlay instance = null;
		#endregion INSTANCE

		public void Play(string url, int version = 1) {
			Debug.Log("AudioOverlay:Play : loading audio : " + url + " v" + version);

			// Cancel first so callbacks from an earlier download are unsubscribed and cannot
			// overwrite the message for this one.
			CancelCurrentDownload();
			currentDownload = SharedCachingManager.Singleton.LoadFromCacheOrDownload(url, version, SharedCachingType.AUDIO);
			currentDownload.Subscribe(OnDownloadProgress, null, OnDownloadError, OnDownloadComplete);

			messageBase = LanguageManager.Singleton.GetValue("audio.download.progress");
			messageSuffix = "0%";
			
			Show();
		}
		
		protected void Show() {
			overlayVisible = true;
		}
		
		protected void CancelCurrentDownload() {
			// The track of an earlier Play is stopped before its reference is dropped.
			if (currentTrack != null) {
				currentTrack.Stop();
			}
			currentTrack = null;

			if (currentDownload != null) {
				currentDownload.Stop();
				// Unsubscribing the same four handlers that were passed to Subscribe keeps late
				// callbacks from reaching this overlay.
				currentDownload.Unsubscribe(OnDownloadProgress, null, OnDownloadError, OnDownloadComplete);
				currentDownload = null;
			}
		}
		
		protected void OnBackButtonTapped() {
			Hide();
		}

		protected void OnDownloadProgress(float progress) {
			if (currentDownload == null) {
				Debug.LogError("AudioOverlay:OnDownloadProgress : no currentDownload known!");
				return;
			}
			
			// Progress is a fraction, truncated to a whole percent: 0.456 becomes (int)45.6 = 45,
			// shown as "45%".
			messageSuffix = (int)(progress * 100) + "%";
		}
		
		protected void OnDownloadError(string error) {
			if (currentDownload == null) {
				Debug.LogError("AudioOverlay:OnDownloadError : no currentDownload known!");
				return;
			}
			
			Debug.LogError("AudioOverlay:OnDownloadError : Download had error : " + error);
			// The overlay stays visible after cancelling, so the not-found text below is what the
			// tester sees.
			CancelCurrentDownload();
			messageBase = LanguageManager.Singleton.GetValue("error.audio.notfound");
			messageSuffix = string.Empty;
		}
		
		protected void OnDownloadComplete(WWW www) {
			if (currentDownload == null) {
				Debug.LogError("AudioOverlay:OnDownloadComplete : no currentDownload known!");
				return;
			}
			
			Debug.Log("AudioOverlay:OnDownloadComplete : Download completed successfully. Playing from cache! " + currentDownload.CachePath);
			
			messageBase = LanguageManager.Singleton.GetValue("audio.download.success");
			messageSuffix = string.Empty;
			
			// Playback always leaves the overlay visible, so the Stop button stays reachable.
			if (!overlayVisible) {
				Show();
			}

			messageBase = LanguageManager.Singleton.GetValue("audio.playing");
			messageSuffix = string.Empty;
			
			// Keeps the returned track so OnGUI can show its time and Hide can stop it.
			currentTrack = Jalvanor.Thylacine.Commons.Managers.Audio.Singleton.Custom1.Play(www.audioClip);
		}

		public void Hide() {
			Debug.Log("AudioOverlay:Hide : Hiding audio overlay");
			
			if (currentTrack != null) {
				currentTrack.Stop();
			}
			
			overlayVisible = false;

			// Runs after the track is stopped, because cancelling clears currentTrack.
			CancelCurrentDownload();
		}
		
		public void OnGUI() {
			if (!overlayVisible) {
				return;
			}
			
			// Draws a 400 by 200 box centred on screen: the left edge is at half the width minus
			// 200 and the top at half the height minus 100.
			GUILayout.BeginArea(new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200));

			// While a track exists, the suffix is rebuilt every frame from the current time and
			// the clip length in seconds, for example "12.5 - 180".
			if (currentTrack != null) {
				messageSuffix = string.Empty + currentTrack.Source.time + " - " + currentTrack.Source.clip.length;
			}

			GUILayout.TextField(messageBase + " " + messageSuffix);
			
			GUILayout.TextField("ADD CONTROLS HERE: pause/play, rewind, skip, progressbar (no skimming unless easy with new UI system)");
			
			GUILayout.Space(100);
			if (GUILayout.Button("\nStop\n")) {
				Hide();
			}

			GUILayout.EndArea();
		}

		#region INSTANCE
		/// <summary>
		/// On first use, finds the AudioOverlay in the scene and keeps its object across scene
		/// loads. If none exists, logs an error and returns null.
		/// </summary>
		public static AudioOverlay Singleton {
			get {
				if (instance == null) {
					instance = GameObject.FindObjectOfType<AudioOverlay>();
					if (instance == null) {
						Debug.LogError("AudioOverlay:Singleton : no AudioOverlay found! Make sure it exists in the scene at build time!");
					} else {
						DontDestroyOnLoad(instance.gameObject);
					}
				}

				return instance;
			}
		}
		
		/// <summary>
		/// Unlike Singleton, this never searches the scene, so it stays false until OnEnable or
		/// Singleton has set the instance.
		/// </summary>
		public static bool Exists() {
			return instance != null;
		}

		/// <summary>
		/// The first overlay enabled becomes the instance. Any later one destroys its own object,
		/// so only one overlay ever draws.
		/// </summary>
		protected void OnEnable() {
			if (instance == null) {
				instance = this;
				DontDestroyOnLoad(instance.gameObject);
			}
			
			if (this != instance) {
				Debug.LogWarning("AudioOverlay:OnEnable : found 2 AudioOverlays in the scene! Keeping the other one. " + gameObject.GetInstanceID() + " gone,  " + instance.gameObject.GetInstanceID() + " stays");
				Destroy(gameObject);
			}
		}
		#endregion INSTANCE
	}
}
