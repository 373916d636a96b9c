/*
 * Lazily provides one AudioDefault shared across scenes. It is looked up on a GameObject named
 * _AudioTracks, and the object or component is created when absent. The object is kept through
 * scene loads.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers {
	// Commodity singleton class for the Audio manager so we don't have to link to the object to be able to use it
	public class Audio {
		protected static AudioDefault instance = null;
		public static AudioDefault Singleton {
			get
			{
				if (instance == null)
				{
					GameObject obj = GameObject.Find("_AudioTracks");
					if (obj == null)
					{
						obj = new GameObject("_AudioTracks");
					}

					instance = obj.GetComponent<AudioDefault>();
					if (instance == null)
					{
						instance = obj.AddComponent<AudioDefault>();
					}
					GameObject.DontDestroyOnLoad(obj);
				}
				return instance;
			}
		}
	}
}
