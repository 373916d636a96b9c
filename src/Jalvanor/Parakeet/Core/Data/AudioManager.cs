/*
 * Keeps one scene-persistent audio player that fetches a clip by URL through the shared cache,
 * tracks download progress as a localized message plus a percentage suffix, and plays the clip
 * through the shared audio manager once it arrives. Play and DownloadFromURL both cancel any
 * earlier download and track first, then subscribe this object's handlers to the new download
 * object. OnDownloadComplete starts playback, while OnPreDownloadComplete only ends the download.
 * Pause, Replay, Stop and the time getters act on the last track and do nothing, or return
 * defaults, when there is none.
 */
using UnityEngine;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Core.Data
{
	/* singleton */
	public class AudioManager : MonoBehaviour
	{
		protected GameObject				loadingIndicator;

		/// <summary>
		/// The download in flight, or null when there is none, in which case the download callbacks
		/// log an error and return.
		/// </summary>
		protected DownloadObject			currentDownload;
		/// <summary>
		/// Progress text is split into a localized base and a suffix such as "45%", so progress
		/// updates only rewrite the suffix.
		/// </summary>
		protected string					messageBase						= string.Empty;
		protected string					messageSuffix 					= string.Empty;
		protected int						downloadProgressPercentage		= 0;

		/// <summary>
		/// Set when a progress report truncates to 0% and cleared by any higher value.
		/// </summary>
		public	bool						bGoingThroughCache				= false;
		/// <summary>
		/// Set by the first progress report and cleared on completion or cancel; its change from
		/// false to true is what starts the skip timer.
		/// </summary>
		public	bool						bDownloading					= false;
		public 	bool						bSkipTimerStarted				= false;
		public	bool						overlayVisible					= false;

		/// <summary>
		/// The track returned for the last played clip; cancel clears it, so a later Play starts a
		/// fresh download instead of unpausing.
		/// </summary>
		private IAudioTrack					currentTrack;

		/* singleton */
		private	static AudioManager instance = null;

		/* download */
		public void DownloadFromURL( string url , int version = 1 )
		{
			// Subscribes OnPreDownloadComplete rather than OnDownloadComplete, so this call
			// fetches the clip into the cache without playing it.
			CancelCurrentDownload();
			currentDownload = SharedCachingManager.Singleton.LoadFromCacheOrDownload( url , version , SharedCachingType.AUDIO );
			currentDownload.Subscribe( OnDownloadProgress , null , OnDownloadError , OnPreDownloadComplete );

			messageBase =  LanguageManager.Singleton.GetValue( "audio.download.progress" );
			messageSuffix = "0%";
			Show();
		}

		/// <summary>
		/// Does nothing without a track or when it is already paused.
		/// </summary>
		public void Pause()
		{
			if( currentTrack != null )
				if( !currentTrack.Paused )
					currentTrack.Pause(); 
		}

		/// <summary>
		/// Overload with no caller callbacks.
		/// </summary>
		public void Play( string url , int version = 1 )
		{
			Play( url , null , null , version );
		}

		public void Play( string url , DownloadObject.DownloadComplete downloadedCallback , DownloadObject.DownloadError downloadedFailedCallback , int version = 1)
		{
			// A paused track is resumed rather than downloaded again, even if url differs from the
			// clip that was playing.
			if( currentTrack != null && currentTrack.Paused )
			{
				currentTrack.UnPause();
				return;
			}

			CancelCurrentDownload();
			currentDownload = SharedCachingManager.Singleton.LoadFromCacheOrDownload( url, version , SharedCachingType.AUDIO );
			// The caller's callbacks are added as a second subscription next to this manager's own
			// handlers.
			currentDownload.Subscribe( OnDownloadProgress , null , OnDownloadError , OnDownloadComplete );
			currentDownload.Subscribe( null , null , downloadedFailedCallback , downloadedCallback );

			messageBase = LanguageManager.Singleton.GetValue( "audio.download.progress" );
			messageSuffix = "0%";
			this.Show();
		}

		/// <summary>
		/// Starts a stopped track, then seeks while paused and resumes, so the track ends up
		/// playing from time either way; without a track nothing happens.
		/// </summary>
		public void PlayFrom( float time )
		{
			if( currentTrack != null )
			{
				if( !currentTrack.Playing ) currentTrack.Play();
				currentTrack.Pause();
				currentTrack.Source.time = time;
				currentTrack.UnPause();
			}
		}

		/// <summary>
		/// Loads the clip from Resources and plays it through Custom1, with no download or cache
		/// step; the returned clip is null when the path has no clip.
		/// </summary>
		public AudioClip PlayFromResources ( string path )
		{
			AudioClip audioClip = Resources.Load< AudioClip >( path );

			currentTrack = Jalvanor.Thylacine.Commons.Managers.Audio.Singleton.Custom1.Play( audioClip , true );

			return audioClip;
		}

		/// <summary>
		/// Stopping before playing restarts the track from its beginning.
		/// </summary>
		public void Replay()
		{
			if( currentTrack != null )
			{
				currentTrack.Stop();
				currentTrack.Play();
			}
		}

		public void Stop()
		{
			if( currentTrack != null )
				currentTrack.Stop();
		}

		/* Ui */
		protected void Show()
		{
			overlayVisible = true;
		}

		/// <summary>
		/// Leaves no track and no download behind: stops and drops the track, clears bDownloading,
		/// stops the download and removes this manager's progress, error and complete handlers from
		/// it.
		/// </summary>
		protected void CancelCurrentDownload ()
		{
			if( currentTrack != null )
				currentTrack.Stop();
			currentTrack = null;
			bDownloading = false;

			if( currentDownload != null )
			{
				currentDownload.Stop();
				currentDownload.Unsubscribe( OnDownloadProgress , null , OnDownloadError , OnDownloadComplete );
				currentDownload = null;
			}
		}

		protected void OnBackButtonTapped ()
		{
			Hide ();
		}

		/// <summary>
		/// Example: progress 0.457 gives downloadProgressPercentage 45 and suffix "45%"; anything
		/// below 0.01 truncates to 0 and sets bGoingThroughCache.
		/// </summary>
		protected void OnDownloadProgress ( float progress )
		{
			if( currentDownload == null )
			{
				UnityEngine.Debug.LogError( "AudioManager:OnDownloadProgress : no currentDownload known!" );
				return;
			}

			// Only the first report of a download starts the skip timer, since bDownloading stays
			// true afterwards.
			if( !bDownloading ) StartSkipTimer();

			bDownloading = true;

			/* Progress */
			downloadProgressPercentage = (int)( progress * 100 );

			if( downloadProgressPercentage == 0 ) bGoingThroughCache = true;
			else bGoingThroughCache = false;
			messageSuffix = downloadProgressPercentage + "%";
		}

		protected void	OnDownloadError( string error )
		{
			if( currentDownload == null )
			{
				UnityEngine.Debug.LogError( "AudioManager:OnDownloadError : no currentDownload known!" );
				return;
			}

			UnityEngine.Debug.LogError( "AudioManager:OnDownloadError : Download had error : " + error );
			// Cancelling drops currentDownload, so later callbacks from the failed download hit
			// the null check and return.
			CancelCurrentDownload();
			messageBase = LanguageManager.Singleton.GetValue( "error.audio.notfound" );
			messageSuffix = string.Empty;
		}

		/// <summary>
		/// Plays the downloaded clip, shows the overlay if it was hidden and switches the message
		/// to the playing text.
		/// </summary>
		protected void	OnDownloadComplete( WWW www )
		{
			if( currentDownload == null )
			{
				UnityEngine.Debug.LogError( "AudioManager:OnDownloadComplete : no currentDownload known!" );
				return;
			}

			bDownloading = false;
			StopSkipTimer();

			UnityEngine.Debug.Log( LanguageManager.Singleton.GetValue( "audio.download.success" ) );
			messageSuffix = string.Empty;

			if( !this.overlayVisible )
				this.Show();

			/* play */
			messageBase = LanguageManager.Singleton.GetValue( "audio.playing" );
			messageSuffix = string.Empty;
			currentTrack = Jalvanor.Thylacine.Commons.Managers.Audio.Singleton.Custom1.Play( www.audioClip , true );

			// Handlers are removed after playback starts but currentDownload is kept, so
			// GetCurrentDownloadProgress still returns the last percentage.
			currentDownload.Unsubscribe( OnDownloadProgress , null , OnDownloadError , OnDownloadComplete );
		}


		/// <summary>
		/// Ends a cache-only download started by DownloadFromURL: resets the flag and suffix but
		/// starts no playback and leaves currentDownload set.
		/// </summary>
		protected void	OnPreDownloadComplete( WWW www )
		{
			if( currentDownload == null )
			{
				UnityEngine.Debug.LogError( "AudioManager:OnDownloadComplete : no currentDownload known!" );
				return;
			}

			bDownloading = false;
			StopSkipTimer();

			UnityEngine.Debug.LogWarning( LanguageManager.Singleton.GetValue( "audio.download.success" ) );
			messageSuffix = string.Empty;
		}

		/* hide */
		public void Hide()
		{
			// The overlay flag is cleared before cancelling; CancelCurrentDownload also stops and
			// drops the track.
			if( currentTrack != null )
				currentTrack.Stop();

			overlayVisible = false;

			CancelCurrentDownload();
		}

		public float GetCurrentTime()
		{
			if( currentTrack != null )
				return currentTrack.Source.time;
			return 0.0f;
		}

		/// <summary>
		/// Returns -1 without a track, which no real clip length can be.
		/// </summary>
		public float GetAudioLength()
		{
			if( currentTrack != null )
				return currentTrack.Source.clip.length;
			return -1;
		}

		public bool isPlaying()
		{
			if( currentTrack != null )
				return currentTrack.Playing;
			return false;
		}

		/// <summary>
		/// Returns -1 and logs an error when no download is known, otherwise the last percentage
		/// stored by OnDownloadProgress.
		/// </summary>
		public int GetCurrentDownloadProgress()
		{
			if( currentDownload == null )
			{
				UnityEngine.Debug.LogError( "AudioManager:GetCurrentDownloadProgress : no currentDownload known!" );
				return -1;
			}

			return downloadProgressPercentage;
		}

		/* skip timeout */
		protected void StartSkipTimer ()
		{
			// The skip timer is only this flag, set and cleared by the two timer methods.
			bSkipTimerStarted = true;
		}

		protected void StopSkipTimer ()
		{
			bSkipTimerStarted = false;
		}

		/* singleton */
		public static AudioManager Singleton
		{
			get
			{
				// Finds the scene instance on first access and keeps it across scene loads; when
				// none exists it logs an error and returns null.
				if( instance == null )
				{
					instance = FindObjectOfType< AudioManager >();

					if( instance == null )
					{
						UnityEngine.Debug.LogError( "AudioManager:Singleton : no AudioManager found! Make sure it exists in the scene at build time!" );
					}
					else
					{
						DontDestroyOnLoad( instance.gameObject ); /* we want this object to last between scene switches */
					}
				}

				return instance;
			}
		}

		/* exists */
		public static bool Exists()
		{
			// Unlike Singleton this does not search the scene, so it stays false until OnEnable or
			// Singleton has set the instance.
			return instance != null;
		}

		/* unity */
		protected void	OnEnable()
		{
			// The first AudioManager to be enabled becomes the instance.
			if( instance == null )
			{
				/* we don't exist yet, so we are "the one" */
				instance = this;
				DontDestroyOnLoad( instance.gameObject ); /* we want this object to last between scene switches */
			}

			// A later duplicate stops its iTween animations and destroys its own GameObject,
			// leaving the existing instance in place.
			if( this != instance )
			{
				UnityEngine.Debug.LogWarning( "AudioManager:OnEnable : found 2 AudioManager in the scene! Keeping the other one. " + gameObject.GetInstanceID() + " gone,  " +  instance.gameObject.GetInstanceID() +  " stays" );
				iTween.Stop( gameObject );
				Destroy( gameObject );
				return;
			}
		}
	}
}
