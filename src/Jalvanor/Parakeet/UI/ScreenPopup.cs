/*
 * Media popup that plays a video or audio URL. Initialize must run before Show: it sets the type,
 * URL, title and close callback and wires the cancel button to Hide. Show sets which buttons are
 * visible for the type. Each frame, Update refreshes the title or download progress and, for
 * audio, the slider position. Play, Pause and Replay drive VideoManager or AudioManager and swap
 * the visible buttons. Hide stops audio, runs onClose and animates out, and the object is
 * destroyed after the disappear duration. UISystem.popupShowing follows whether a popup is up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Parakeet.Core;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// Unity adds an AnimationUtil whenever this component is added.
	/// </summary>
	[RequireComponent( typeof( AnimationUtil ) )]
	public class ScreenPopup : IUIElement
	{
		/// <summary>
		/// With NONE, Update, Play, Pause and Replay do nothing, and Show only reveals the play
		/// button.
		/// </summary>
		public enum ScreenPopupType
		{
			NONE = 0,

			VIDEO = 1,

			AUDIO = 2
		};
		public GameObject 	buttonParent;
		public Slider		audioSlider; 
		
		public Button		cancelButt;
		public Button 		playButton;
		public Button		pauseButton;
		public Button		replayButton;

		public LocalizedText 	text;
		/// <summary>
		/// Run by Hide before the out animation, for every popup type.
		/// </summary>
		public System.Action	onClose;
		
		private bool						_initialized = false;
		private ScreenPopupType				_popupType = ScreenPopupType.NONE;
		private string 						_url = string.Empty;
		private string 						_title = string.Empty;

		// Updating
		void Update() 
		{
			switch ( _popupType )
			{
				case ScreenPopupType.VIDEO:
				{
					UpdateVideo();
					break;
				}

				case ScreenPopupType.AUDIO:
				{
					UpdateAudio();
					break;
				}
				
				default:
					break;
			}
		}
		public override void Show( bool forceShow = false )
		{
			// An uninitialized popup only warns; its type stays NONE and the URL and title stay
			// empty.
			if( !_initialized )
			{
				Debug.LogWarning( "ScreenPopup:Show : " + this.gameObject.name + " was not initialized. Was this intended?" );
			}
			
			if( this.playButton == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing play button reference on " + this.gameObject.name );
			}
			else
			{
				// The play button is shown for every type; Play later hides it.
				this.playButton.gameObject.SetActive( true );
			}

			switch ( _popupType )
			{
				case ScreenPopupType.VIDEO:
				{
					ShowVideo();

					break;
				}

				case ScreenPopupType.AUDIO:
				{
					ShowAudio();

					break;
				}
				
				default:
					break;
			}

			AnimationComp.AnimateIn( this.gameObject, false, iTween.EaseType.easeOutBack );
			// Set here and cleared both in Hide and again in DestroyPopup.
			UISystem.popupShowing = true;
		}
		public override void Hide( bool forceHide = false )
		{
			switch ( _popupType )
			{
				case ScreenPopupType.AUDIO:
				{
					// Only audio is stopped here; the video case has no stop call.
					AudioManager.Singleton.Stop();

					break;
				}

				default:
					break;
			}

			if( this.onClose != null )
			{
				this.onClose();
			}

			AnimationComp.AnimateOut( this.gameObject, false, iTween.EaseType.easeInBack );
			UISystem.popupShowing = false;

			// The popup destroys itself, so it cannot be shown again after hiding.
			StartCoroutine( DestroyPopup() );
		}

		public void Initialize( ScreenPopupType popupType = ScreenPopupType.NONE, string url = "", string title = "", System.Action onCloseFunc = null )
		{
			_popupType	= popupType;
			_url		= url;
			_title		= title;

			if( this.cancelButt == null )
			{
				Debug.LogError( "PopupBehaviour:Initialize : Cannot Cancel popup since no cancel button assigned." );
			}
			else
			{
				// Each call adds another listener, so calling Initialize twice makes one cancel
				// tap run Hide twice.
				this.cancelButt.onClick.AddListener( () => 
				{
					Hide();
				});
			}

			this.onClose = onCloseFunc;

			_initialized = true;
		}

		/// <summary>
		/// Video starts with only the play button, without the pause button or the slider; Pause
		/// has no video case.
		/// </summary>
		private void ShowVideo()
		{
			if( this.pauseButton == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing pause button reference on " + this.gameObject.name );
			}
			else
			{
				this.pauseButton.gameObject.SetActive( false );
			}
			
			if( this.replayButton == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing replay button reference on " + this.gameObject.name );
			}
			else
			{
				this.replayButton.gameObject.SetActive( false );
			}

			if( this.audioSlider == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing replay button reference on " + this.gameObject.name );
			}
			else
			{
				this.audioSlider.gameObject.SetActive( false );
			}
		}
		/// <summary>
		/// Audio starts with the play button and the slider visible, but no pause or replay button.
		/// </summary>
		private void ShowAudio()
		{
			if( this.pauseButton == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing pause button reference on " + this.gameObject.name );
			}
			else
			{
				this.pauseButton.gameObject.SetActive( false );

				Debug.Log( "ScreenPopup:ShowAudio : Pause button set inactive? " + this.pauseButton.gameObject.activeInHierarchy );
			}
			
			if( this.replayButton == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing replay button reference on " + this.gameObject.name );
			}
			else
			{
				this.replayButton.gameObject.SetActive( false );
			}

			if( this.audioSlider == null )
			{
				Debug.LogError( "ScreenPopup:Show : Missing replay button reference on " + this.gameObject.name );
			}
			else
			{
				this.audioSlider.gameObject.SetActive( true );
			}
		}
		private IEnumerator DestroyPopup()
		{
			// Waits for the out animation before destroying the object.
			yield return new WaitForSeconds( AnimationComp.DissappearAnimDuration );

			UISystem.popupShowing = false;

			iTween.Stop( this.gameObject );
			Destroy( this.gameObject );
		}


		private void UpdateVideo()
		{
			if( VideoManager.Singleton.bDownloading )
			{
				// A localization key plus an unlocalized progress suffix, such as " 42%".
				text.LocalizedCustomText = "media.downloading";
				text.NotLocalizedAddition = " " + VideoManager.Singleton.GetCurrentDownloadProgress() + "%";
			}
			else
			{
				text.LocalizedCustomText = _title;
				text.NotLocalizedAddition = string.Empty;
			}
		}
		private void UpdateAudio()
		{
			float audioLength = AudioManager.Singleton.GetAudioLength();
			// A length of -1 gives the slider a maximum of 1 so it still has a range. A real
			// length such as 95.5 is used as it is, and the value tracks the current play time.
			this.audioSlider.maxValue = audioLength == -1 ? 1 : audioLength;
			this.audioSlider.value = AudioManager.Singleton.GetCurrentTime();

			if( AudioManager.Singleton.bDownloading )
			{
				text.LocalizedCustomText = "media.downloading";
				text.NotLocalizedAddition = " " + AudioManager.Singleton.GetCurrentDownloadProgress() + "%";
			}
			else
			{
				text.LocalizedCustomText = _title;
				text.NotLocalizedAddition = string.Empty;
			}
		}

		// Callbacks
		public void Play()
		{
			switch ( _popupType )
			{
				case ScreenPopupType.VIDEO:
				{
					// After playback starts, video shows only the replay button.
					VideoManager.Singleton.Play( _url, 1 );

					if( this.playButton != null )
					{
						this.playButton.gameObject.SetActive( false );
					}
					
					if( this.pauseButton != null )
					{
						this.pauseButton.gameObject.SetActive( false );
					}
					
					if( this.replayButton != null )
					{
						this.replayButton.gameObject.SetActive( true );
					}

					break;
				}

				case ScreenPopupType.AUDIO:
				{
					// After playback starts, audio shows the pause and replay buttons.
					AudioManager.Singleton.Play( _url, 1 );

					if( this.playButton != null )
					{
						this.playButton.gameObject.SetActive( false );
					}
					
					if( this.pauseButton != null )
					{
						this.pauseButton.gameObject.SetActive( true );
					}
					
					if( this.replayButton != null )
					{
						this.replayButton.gameObject.SetActive( true );
					}
					
					break;
				}
				
				default:
					break;
			}
		}
		/// <summary>
		/// Only audio can pause; pausing swaps the pause button back to play.
		/// </summary>
		public void Pause()
		{
			switch ( _popupType )
			{
				case ScreenPopupType.AUDIO:
				{
					AudioManager.Singleton.Pause();

					if( this.pauseButton != null )
					{
						this.pauseButton.gameObject.SetActive( false );
					}
					
					if( this.playButton != null )
					{
						this.playButton.gameObject.SetActive( true );
					}
					break;
				}

				default:
					break;
			}
		}
		public void Replay()
		{
			switch ( _popupType )
			{
				case ScreenPopupType.VIDEO:
				{
					// Video replays by calling Play again with the same URL, while audio uses the
					// manager's own Replay.
					VideoManager.Singleton.Play( _url, 1 );

					break;
				}

				case ScreenPopupType.AUDIO:
				{
					AudioManager.Singleton.Replay();
					
					break;
				}
				
				default:
					break;
			}
		}
		
	}
}
