/*
 * One cache-or-download request made by SharedCachingManager. A version above 0 serves the cached
 * copy at CachePath when there is one; otherwise the url is downloaded, and written to CachePath
 * unless the version is negative. Subscribers hear the progress (0 to 1), then either the error
 * text or the finished WWW; Stop ends the request and tells the stop subscribers.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class DownloadObject
	{
		public delegate void DownloadProgress(float progress);
		public delegate void DownloadStopped();
		public delegate void DownloadError(string error);
		public delegate void DownloadComplete(WWW www);

		private DownloadProgress _progress;
		private DownloadStopped _stopped;
		private DownloadError _error;
		private DownloadComplete _complete;
		private ICoroutineHandle _routine;

		public string CachePath { get; private set; }

		public DownloadObject(string url, int version)
		{
			CachePath = SharedCachingManager.GetHashedCachePath(url, version);
			_routine = Coroutines.Singleton.StartRoutine(Run(url, version));
		}

		public void Subscribe(DownloadProgress progress, DownloadStopped stopped, DownloadError error, DownloadComplete complete)
		{
			_progress += progress;
			_stopped += stopped;
			_error += error;
			_complete += complete;
		}

		public void Unsubscribe(DownloadProgress progress, DownloadStopped stopped, DownloadError error, DownloadComplete complete)
		{
			_progress -= progress;
			_stopped -= stopped;
			_error -= error;
			_complete -= complete;
		}

		public void Stop()
		{
			if (_routine != null)
			{
				_routine.StopRoutine();
			}
			_routine = null;
			if (_stopped != null)
			{
				_stopped();
			}
		}

		private IEnumerator Run(string url, int version)
		{
			// Callers subscribe right after the request is made, so nothing is reported before the
			// next frame.
			yield return null;
			bool cached = version > 0 && File.Exists(CachePath);
			using (WWW www = new WWW(cached ? "file://" + CachePath : url))
			{
				while (!www.isDone)
				{
					if (_progress != null)
					{
						_progress(www.progress);
					}
					yield return null;
				}
				_routine = null;

				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.Log("Error downloading file :: " + www.error);
					if (_error != null)
					{
						_error(www.error);
					}
					yield break;
				}

				// Only a successful download is written, so an error never replaces a cached copy.
				if (!cached && version >= 0)
				{
					File.WriteAllBytes(CachePath, www.bytes);
				}
				if (_progress != null)
				{
					_progress(1f);
				}
				if (_complete != null)
				{
					_complete(www);
				}
			}
		}
	}
}
