/*
 * Successor of CachingManager: starts cache-or-download requests on the shared coroutine runner
 * and hands each back as a DownloadObject to subscribe to. The cache file of a url and version is
 * temporaryCachePath + "/" + SHA1(url + version) in hex + the url's extension.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class SharedCachingManager
	{
		private static SharedCachingManager _singleton;

		public static SharedCachingManager Singleton
		{
			get
			{
				if (_singleton == null)
				{
					_singleton = new SharedCachingManager();
				}
				return _singleton;
			}
		}

		/// <summary>
		/// Every kind is cached as the downloaded bytes, so the type does not change the handling.
		/// </summary>
		public DownloadObject LoadFromCacheOrDownload(string url, int version, SharedCachingType type)
		{
			return new DownloadObject(url, version);
		}

		public static bool DoesFileExistInCache(string url, int version)
		{
			return File.Exists(GetHashedCachePath(url, version));
		}

		public static string GetHashedCachePath(string url, int version)
		{
			byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(url + version));
			return Application.temporaryCachePath + "/" + BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant() + Path.GetExtension(url);
		}
	}
}
