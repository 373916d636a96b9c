/*
 * Lazily creates one shared ConfigDefault on first access and returns that same object afterwards.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers {
	public class Config {
		protected static ConfigDefault instance = null;

		public static ConfigDefault Singleton {
			get {
				if (instance == null) {
					instance = new ConfigDefault();
				}
				return instance;
			}
		}
	};
}
