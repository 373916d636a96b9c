using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Jalvanor.Thylacine.Commons.Managers
{
    [Obsolete("Use SharedCachingManager")]
    public class CachingManager
    {
        /// <summary>
        /// Static and created in the same step as _singleton, so it stays null until Singleton is
        /// first read.
        /// </summary>
        private static CoroutineInstance _coroutineInstance;

        private static CachingManager _singleton = null;

        private CachingManager() { }

        public static CachingManager Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new CachingManager();
                    _coroutineInstance = new GameObject("__CoroutineInstance__").AddComponent<CoroutineInstance>();
                    // DontDestroyOnLoad keeps the coroutine host, and with it any running
                    // download, alive across scene loads.
                    GameObject.DontDestroyOnLoad(_coroutineInstance.gameObject);

                    Debug.Log("Caching files at " + Application.temporaryCachePath);
                }

                return _singleton;
            }
        }

        /// <summary>
        /// Both delegates may be null. On failure the callback receives (null, empty string). For
        /// asset bundles the path argument is always empty, because there is no file of its own.
        /// </summary>
        public void LoadFromCacheOrDownload(string url, int version, CachingType cachingType, Action<float> progress, Action<WWW, string> callBack)
        {
            if (cachingType == CachingType.ASSETBUNDLE)
            {
                _coroutineInstance.StartCoroutine(CoroutineLoadAssetBundleFromCacheOrDownload(url, version, progress, callBack));
            }
            else
            {
                _coroutineInstance.StartCoroutine(CoroutineLoadFromCacheOrDownload(url, version, cachingType, progress, callBack));
            }
        }

        private IEnumerator CoroutineLoadFromCacheOrDownload(string url, int version, CachingType cachingType, Action<float> progress, Action<WWW, string> callBack)
        {
            //first, try and load from cache
            var wwwReturned = false;
            // Computed once so that the cache read and the later write use the same path.
            var cachePath = GetHashedCachePath(url, version);

            // The version decides the cache behaviour. A version above 0 reads the cache first. A
            // version of 0 skips the read but still writes the download, so every call downloads
            // and overwrites the copy. A negative version neither reads nor writes.
            if (version > 0)
            {
                using (var www = new WWW("file://" + cachePath))
                {
                    while (!www.isDone)
                    {
                        if (progress != null)
                        {
                            progress(www.progress);
                        }
                        yield return 0;
                    }

                    yield return www;

                    // A failed cache read is only logged. wwwReturned stays false, so control
                    // falls through to the network download.
                    if (www.error != null)
                    {
                        Debug.Log("Didn't find a file in the cache. Proceeding to download from url.\n" + www.error + "\nfile://" + cachePath);
                    }
                    else
                    {
                        if (progress != null)
                        {
                            progress(1);
                        }

                        if (callBack != null)
                        {
                            // The callback runs inside the using block, so the WWW is disposed as
                            // soon as the callback returns.
                            callBack(www, cachePath);
                        }

                        wwwReturned = true;
                    }
                }
            }

            if (!wwwReturned)
            {
                //if failed to load from cache, download
                using (var www = new WWW(url))
                {
                    while (!www.isDone)
                    {
                        if (progress != null)
                        {
                            progress(www.progress);
                        }
                        yield return 0;
                    }

                    yield return www;

                    if (www.error != null)
                    {
                        Debug.Log("Error downloading file :: " + www.error);

                        if (callBack != null)
                        {
                            callBack(null, string.Empty);
                        }
                    }
                    else
                    {

                        // Only successful downloads reach this point, so an error never overwrites
                        // an existing cached copy.
                        if (version >= 0)
                        {
                            //cache!
                            switch (cachingType)
                            {
                                case CachingType.TEXTURE:
                                {
                                    var file = File.Open(cachePath, FileMode.Create);
                                    var binary = new BinaryWriter(file);
                                    binary.Write(www.bytes);
                                    file.Close();
                                }
                                break;
                                case CachingType.TEXTASSET:
                                {
                                    var file = File.Open(cachePath, FileMode.Create);
                                    var binary = new StreamWriter(file);
                                    binary.Write(www.text);
                                    binary.Close();
                                    file.Close();
                                }
                                    break;
                                case CachingType.VIDEO:
                                    {
                                        var file = File.Open(cachePath, FileMode.Create);
                                        var binary = new BinaryWriter(file);
                                        binary.Write(www.bytes);
                                        file.Close();
                                    }
                                    break;
                                case CachingType.AUDIO:
                                    var file2 = File.Open(cachePath, FileMode.Create);
                                    var binary2 = new BinaryWriter(file2);
                                    binary2.Write(www.bytes);
                                    file2.Close();
                                    break;
                                default:
                                    // The exception ends the coroutine before progress or the
                                    // callback run, so the caller hears nothing for an unlisted
                                    // type.
                                    throw new Exception("Trying to save unknown file type.");
                            }
                        }

                        if (progress != null)
                        {
                            progress(1);
                        }

                        if (callBack != null)
                        {
                            callBack(www, cachePath);
                        }
                    }
                }
            }
        }

        private IEnumerator CoroutineLoadAssetBundleFromCacheOrDownload(string url, int version, Action<float> progress, Action<WWW, string> callBack)
        {
            // Waits each frame until Unity's cache is ready before asking it for the bundle.
            while (!Caching.ready)
            {
                yield return null;
            }

            // Here the version is passed to Unity's own cache, and no hashed path from this class
            // is involved.
            using (var www = WWW.LoadFromCacheOrDownload(url, version))
            {
                while (!www.isDone)
                {
                    if (progress != null)
                    {
                        progress(www.progress);
                    }
                    yield return 0;
                }

                yield return www;

                if (www.error != null)
                {
                    if (callBack != null)
                    {
                        callBack(null, string.Empty);
                    }
                }
                else
                {
                    if (progress != null)
                    {
                        progress(1);
                    }

                    if (callBack != null)
                    {
                        callBack(www, string.Empty);
                    }
                }
            }
        }

        private string GetHashString(string s)
        {
            // A null input hashes the same as an empty string.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(s ?? string.Empty);

            //get hash result after compute it
            byte[] result = SHA1.Create().ComputeHash(bytes);

            // SHA-1 yields 20 bytes, which become 40 lowercase hex characters, so a capacity of 50
            // never needs to grow.
            StringBuilder sb = new StringBuilder(50);
            for (int i = 0, iMax = result.Length;i < iMax;i++)
            {
                //change it into 2 hexadecimal digits
                //for each byte
                sb.Append(result[i].ToString("x2"));
            }

            return sb.ToString();
        }

        public string GetHashedCachePath(string url, int version)
        {
            return Application.temporaryCachePath + "/" + GetHashString(url + version) + Path.GetExtension(url);
        }

        public bool DoesFileExistInCache(string cachePath)
        {
            // A full file path, such as the one GetHashedCachePath returns.
            return File.Exists(cachePath);
        }

        public bool DoesFileExistInCache(string url, int version)
        {
            return DoesFileExistInCache(GetHashedCachePath(url, version));
        }

        public CoroutineInstance CoroutineInstance
        {
            // Lets other code start coroutines on the same persistent host. It returns null until
            // Singleton has been read.
            get { return _coroutineInstance; }
        }
    }

    public class CoroutineInstance : MonoBehaviour
    {

    }
}
