/*
 * Plays full-screen movies from the shared cache, downloading them first when absent. Play hands a
 * cached path straight to PlayFromCache, or cancels any running download, starts a new one,
 * subscribes the progress, error and completion callbacks and marks the overlay visible with a
 * localized message. The callbacks update messageBase, messageSuffix and the flags, and completion
 * plays from the download's cache path. One instance lives across scene loads: Singleton finds it
 * in the scene, and OnEnable destroys any later copy.
 */
using UnityEngine;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Core.Data
{
public class VideoManager : MonoBehaviour
{

	#region VARIABLES
	protected GameObject loadingIndicator;
	protected DownloadObject currentDownload = null;
	/// <summary>
	/// Whole percent from the last progress callback, truncated, e.g. 0.374 gives 37.
	/// </summary>
	protected int downloadProgressPercentage = 0;
	
	public bool bDownloading = false;
	public bool bSkipTimerStarted = false;
	public bool overlayVisible = false;
	
	protected string messageBase = string.Empty;
	protected string messageSuffix = string.Empty;
	
	public bool addFilePrefx;
	#endregion
	
	
	
	
	#region SINGLETON
	private static VideoManager instance = null;
	/// <summary>
	/// Searches the scene only while no instance is stored; returns null, with an error logged, if
	/// none exists.
	/// </summary>
	public static VideoManager Singleton
	{
		get
		{
			if (instance == null)
			{
				instance = (VideoManager) GameObject.FindObjectOfType(typeof(VideoManager));
				if(instance == null)
				{
					Debug.LogError("VideoManager:Singleton : no VideoManager found! Make sure it exists in the scene at build time!");
				}
				else 
				{
					DontDestroyOnLoad(instance.gameObject);
				}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Checks only the stored field, without searching the scene, so it is false until Singleton or
	/// OnEnable has set it.
	/// </summary>
	public static bool Exists()
	{
		if(instance != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	#endregion
	
	
	
	
	#region FUNCTIONS
	public void Play(string url, int version = 1)
	{
		Debug.Log("VideoManager:Play : playing " + url + " v" + version);
		
		if(SharedCachingManager.DoesFileExistInCache(url, version))
		{
			Debug.Log("VideoManager:Play : file exists in cache, playing directly! " + url + " v" + version);
			PlayFromCache(SharedCachingManager.GetHashedCachePath(url, version));
		}
		else
		{
			Debug.Log("VideoManager:Play : file did not exist in cache, downloading and showing progress screen! " + url + " v" + version);
			
			// Cancelling first unsubscribes the previous download's handlers, so they cannot
			// report into the new one.
			CancelCurrentDownload();
			
			currentDownload = SharedCachingManager.Singleton.LoadFromCacheOrDownload(url, version, SharedCachingType.VIDEO);
			currentDownload.Subscribe(OnDownloadProgress, null, OnDownloadError, OnDownloadComplete);
			
			messageBase = LanguageManager.Singleton.GetValue("movie.download.progress");
			messageSuffix = "0%";
			
			Show();
		}
	}

	protected void Show()
	{
		Debug.Log("VideoManager:Show : BEFORE | Overlay visible == " + overlayVisible);
		overlayVisible = true;
		Debug.Log("VideoManager:Show : AFTER | Overlay visible == " + overlayVisible);
	}
	
	/// <summary>
	/// Unsubscribes the same four handlers passed to Subscribe and clears currentDownload; the null
	/// checks in the callbacks depend on that.
	/// </summary>
	protected void CancelCurrentDownload()
	{
		bDownloading = false;
		if(currentDownload != null)
		{
			Debug.Log("VideoManager:CancelCurrentDownload : Cancelling previous download : " + currentDownload.CachePath);
			currentDownload.Stop();
			currentDownload.Unsubscribe(OnDownloadProgress, null, OnDownloadError, OnDownloadComplete);
			currentDownload = null;
		}
	}
	
	protected void OnBackButtonTapped()
	{
		CancelCurrentDownload();
		Hide();
	}
	
	protected void OnDownloadProgress(float progress)
	{
		if(currentDownload == null)
		{
			Debug.LogError("VideoManager:OnDownloadProgress : no currentDownload known!");
			return;
		}
		
		// Only the first progress callback of a download starts the skip timer, which is just a
		// flag.
		if(bDownloading == false)
		{
			StartSkipTimer();
		}
		
		bDownloading = true;
		downloadProgressPercentage = (int)(progress * 100.0f);
		messageSuffix = downloadProgressPercentage + "%";
	}
	
	protected void OnDownloadError(string error)
	{
		if(currentDownload == null)
		{
			Debug.LogError("VideoManager:OnDownloadError : no currentDownload known!");
			return;
		}
		
		Debug.LogError("VideoManager:OnDownloadError : Download had error : " + error);
		// The error message is set after cancelling, so the overlay shows it in place of the
		// progress text.
		CancelCurrentDownload();
		messageBase = LanguageManager.Singleton.GetValue("error.movie.notfound");
		messageSuffix = string.Empty;
	}
	
	protected void OnDownloadComplete(WWW www)
	{
		if(currentDownload == null)
		{
			Debug.LogError("VideoManager:OnDownloadComplete : no currentDownload known!");
			return;
		}
		
		Debug.Log("VideoManager:OnDownloadComplete : Download completed successfully. Playing from cache! " + currentDownload.CachePath);
		Debug.Log("VideoManager:OnDownloadComplete : Download completed successfully. Playing from cache! " + currentDownload.CachePath);
		
		bDownloading = false;
		StopSkipTimer();
		messageBase = LanguageManager.Singleton.GetValue("movie.download.success");
		messageSuffix = string.Empty;			
		
		PlayFromCache(currentDownload.CachePath);
	}

	public void Hide()
	{
		Debug.Log("VideoManager:Hide : Hiding movie overlay");
		Debug.Log("VideoManager:Hide : Hiding movie overlay");
		overlayVisible = false;
	}
	
	/// <summary>
	/// The overlay is hidden before playback starts; the cache lookups below only log and do not
	/// change which path is played.
	/// </summary>
	public void PlayFromCache(string cachePath)
	{
		if(Application.HasProLicense() == false)
		{
			Debug.LogError("Video needs pro license!!");
		}
		
		Debug.Log("VideoManager:PlayFromCache : Playing movie from cache : " + cachePath);
		Debug.Log("VideoManager:PlayFromCache : Playing movie from cache : " + (addFilePrefx ? "file:/" + cachePath : cachePath));
		Debug.Log("cache path = " + Application.temporaryCachePath);
		
		if (SharedCachingManager.DoesFileExistInCache("file:/" + cachePath, 1))
		{
		    Debug.Log("file exists in cache 1");
		}
		else
		{
		    Debug.Log("file does not exist in cache 1");
		}
		
		if (SharedCachingManager.DoesFileExistInCache(cachePath, 1))
		{
		    Debug.Log("file exists in cache 2");
		}
		else
		{
		    Debug.Log("file does not exist in cache 2");
		}

		Hide();
		
		if(addFilePrefx)
		{
			Handheld.PlayFullScreenMovie("file://" + cachePath);
		}
		else
		{
			Handheld.PlayFullScreenMovie(cachePath);
		}
	}
	
	/// <summary>
	/// Returns -1 while no download is running, otherwise the last recorded percentage.
	/// </summary>
	public int GetCurrentDownloadProgress()
	{
		if(currentDownload == null)
		{
			Debug.LogError("VideoManager:GetCurrentDownloadProgress : no currentDownload known!");
			return -1;
		}
		
		return downloadProgressPercentage;
	}
	
	protected void StartSkipTimer()
	{
		bSkipTimerStarted = true;
	}
	
	protected void StopSkipTimer()
	{
		bSkipTimerStarted = false;
	}
	
	protected void OnEnable()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
		}
		
		// The first enabled instance claims the singleton; any later one has its tweens stopped
		// and its GameObject destroyed.
		if(this != instance)
		{
			Debug.LogWarning("VideoManager:OnEnable : found 2 VideoManager in the scene! Keeping the other one. " + this.gameObject.GetInstanceID() + " gone,  " + instance.gameObject.GetInstanceID() + " stays");
			iTween.Stop(this.gameObject);
			Destroy(this.gameObject);
		}
	}
	#endregion

}
}
