/*
 * Serializable record pairing a sprite with a name and a hidden requested flag.
 */
using System;
using UnityEngine;

namespace Jalvanor.Parakeet.iCards.Xray {
    [Serializable]
    public class ImageData {
        public string name = "UNDEFINED";
        public Sprite sprite;
        [HideInInspector] public bool isRequestedImage = false;
    }
}
