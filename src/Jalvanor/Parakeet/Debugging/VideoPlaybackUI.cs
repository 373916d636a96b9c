/*
 * Draws two scrollable columns of test buttons, videos on the left and audio on the right, which
 * start clips through MovieOverlay and AudioOverlay. Both columns are hidden whenever either
 * overlay is visible, so only the overlay's Stop button shows during a download or playback.
 * Update turns a one-finger drag into scrolling for both columns at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.Debugging {
	public class VideoPlaybackUI : MonoBehaviour {
		public Vector2 videoScroll;
		public Vector2 audioScroll;

		public void OnGUI() {
			// Both overlays must exist in the scene, since their Singleton returns null otherwise.
			if (MovieOverlay.Singleton.overlayVisible || AudioOverlay.Singleton.overlayVisible) {
				return;
			}

			GUILayout.BeginArea(new Rect(0, 0, 200, Screen.height));
			videoScroll = GUILayout.BeginScrollView(videoScroll);
			
			if (GUILayout.Button("test song url")) {
				AudioOverlay.Singleton.Play("https://media-bucket.example/media/audio/bighits_144.mp3");
			}
			
			if (GUILayout.Button("\nStreamingAssets test\n")) {
				// Passes a bare file name, so the path actually played depends on addFilePrefx.
				MovieOverlay.Singleton.PlayFromCache("mnm1000_177.mp4");
			}

			if (GUILayout.Button("\nToggle prefix: file:// Currently: " + MovieOverlay.Singleton.addFilePrefx + "\n")) {
				MovieOverlay.Singleton.addFilePrefx = !MovieOverlay.Singleton.addFilePrefx;
			}

			// Buttons for mnm1000_173 through mnm1000_201; each URL comes from App.Backend and is
			// played at version 1.
			for (int i = 173; i < 202; ++i) {
				if (GUILayout.Button("\nmnm1000_" + i + ".mp4\n")) {
					string url = App.Backend.GetFullResourceURL(Thylacine.Commons.Managers.AssetType.Video, "mnm1000_" + i);
					MovieOverlay.Singleton.Play(url);
				}
			}
			
			GUILayout.EndScrollView();
			GUILayout.EndArea();

			GUILayout.BeginArea(new Rect(Screen.width - 200, 0, 200, Screen.height));
			audioScroll = GUILayout.BeginScrollView(audioScroll);
			
			// The bound 160 + 11 is 171, so the buttons run from mnm1000_143 to mnm1000_170.
			for (int i = 143; i < (160 + 11); ++i) {
				if (GUILayout.Button("\nmnm1000_" + i + ".mp3\n")) {
					string url = App.Backend.GetFullResourceURL(Thylacine.Commons.Managers.AssetType.Audio, "mnm1000_" + i);
					AudioOverlay.Singleton.Play(url);
				}
			}
			
			GUILayout.EndScrollView();
			GUILayout.EndArea();

		}

		void Update() {
			if (Input.touchCount > 0) {
				Touch touch = Input.touches[0];
				// Adds the raw drag delta in pixels to both scroll positions, whichever column the
				// finger is over.
				if (touch.phase == TouchPhase.Moved) {
					videoScroll.y += touch.deltaPosition.y;
					audioScroll.y += touch.deltaPosition.y;
				}
			}
		}
	}
}
