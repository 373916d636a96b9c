/*
 * Holds one asset's payload fields (text, texture, audio, sprite, bundle), its path split into
 * base, name and extension, and its loading progress and result. AssetProvider only records a
 * provider type.
 */
using UnityEngine;


namespace Jalvanor.Thylacine.Commons.Managers {
	public class Asset {
		public enum ProgressType {
			NONE = -1,
			/// <summary>
			/// Idle starts at 1, so Loading is 2 and Done is 3. ResultType counts from 0.
			/// </summary>
			Idle = 1, Loading, Done
		};
		public enum ResultType {
			NONE = -1,
			InProgress, Success, Error
		};

		public AssetType type = AssetType.NONE;
		public string text;
		public Texture texture;
		public AudioClip audio;
		public Sprite sprite;
		public AssetBundle assetbundle;

		public string basepath = string.Empty;
		public string filename = string.Empty;
		public string extension = string.Empty;
		public int version = 1;

		public string originalBasepath = string.Empty;
		public string originalFilename = string.Empty;
		public string originalExtension = string.Empty;


		public AssetProviderType lastProvider = AssetProviderType.NONE;
		public ProgressType stateProgress = ProgressType.NONE;
		public ResultType stateResult = ResultType.NONE;

		public string error = string.Empty;

		public string fullpath {
			get {
				// For example, "sounds", "click" and "wav" give "sounds/click.wav". The setter
				// only logs an error and leaves the parts unchanged.
				return basepath + "/" + filename + "." + extension;
			}
			set {
				Debug.LogError("Asset:fullpath_set : TODO: parse to basepath, filename, extension : " + value );
			}
		}
	}
	public class AssetProvider {
		public AssetProviderType type = AssetProviderType.NONE;
	};
}
