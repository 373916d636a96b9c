/*
 * ScriptableObject asset holding a named list of ImageData entries, editable as a project asset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Jalvanor.Parakeet.iCards.Xray {
    [Serializable]
    public class ImageList : ScriptableObject {
        public string listName = "UNDEFINED IMAGE LIST";
        public List<ImageData> imageDatas = new List<ImageData>();
    }
}
