/*
 * Picks which pictures fill the grids and writes their sprites into existing UI children.
 * BuildGrid draws a pool of up to ten distinct pictures and deals from it into _usedImages.
 * XRayBehaviour then overwrites one entry to place the sought picture and calls
 * PopulateImageParent once per grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.iCards.Xray
{
    public class XRayGridBuilder
    {
        
        /// <summary>
        /// Public so that XRayBehaviour can overwrite one entry between BuildGrid and
        /// PopulateImageParent.
        /// </summary>
        public List<ImageData> _usedImages = new List<ImageData>();

        public void BuildGrid(ImageList newList, ImageData wanted, int imageCount)
        {
            if(newList == null)
            {
                Debug.LogError("XRayGridBuilder:BuildGrid : Missing list of images. Cannot build grid for XRay.");
                return;
            }

            // If the sought picture is not in the list, the method returns before clearing, so
            // _usedImages keeps its previous contents.
            int wantedIndex = newList.imageDatas.IndexOf(wanted);
            if (wantedIndex < 0)
            {
                Debug.LogError("XRayGridBuilder:BuildGrid : Wanted image data is not in provided list. Cannot build grid for XRay.");
                return;
            }
            _usedImages.Clear();
            bool wantedDone = false;

            // get random images
            int poolSize = Mathf.Min(10, newList.imageDatas.Count);
            int randomImagesInitial = UnityEngine.Random.Range(0, (newList.imageDatas.Count - poolSize));
            List<int> poolIndices = new List<int>();
            while (poolIndices.Count < poolSize)
            {
                int newRandomImageIndex = UnityEngine.Random.Range(0, newList.imageDatas.Count);
                if (!poolIndices.Contains(newRandomImageIndex))
                {
                    poolIndices.Add(newRandomImageIndex);
                }
            }
            List<ImageData> selectedImages = new List<ImageData>();
            foreach (int i in poolIndices)
            {
                selectedImages.Add(newList.imageDatas[i]);
            }
            List<ImageData> startingImages = new List<ImageData>(selectedImages);

            // Deals without replacement, topping the pool up with a full copy of the starting set
            // whenever at most one entry remains, so pictures repeat across the grid.
            while (_usedImages.Count != imageCount)
            {
                if (selectedImages.Count <= 1)
                {
                    selectedImages.AddRange(startingImages);
                }
                int imageIndex = UnityEngine.Random.Range(0, selectedImages.Count);
                ImageData data = selectedImages[imageIndex];
                // A picture named like the sought one is taken out of the pool, not dealt, so the
                // list holds no copy of it.
                if (data.name == wanted.name) 
                {
                    selectedImages.RemoveAt(imageIndex);
                }
                else
                {
                    _usedImages.Add(data);
                    selectedImages.RemoveAt(imageIndex);

                } 
            }
        }

        public void PopulateImageParent(Transform parentTransform, Material mat = null)
        {
            if(parentTransform == null)
            {
                Debug.LogError("XRayGridBuilder:Start : Missing zoomed image parent. Not adding images to grid.");
                return;
            }

            for(int i = 0; i < parentTransform.childCount; i++)
            {
                Image image = parentTransform.GetChild(i).GetComponent<Image>();
                // Children are filled in order and wrap round the list: with 30 entries, child 35
                // gets entry 5. Every child needs an Image component.
                image.sprite = _usedImages[i % _usedImages.Count].sprite;

                if(mat != null)
                {
                    image.material = mat;
                }
                else
                {
                    // Markers go only on children whose picture shares the name of
                    // LookingGlass_Search's static sought picture; ZoomImage's raycast looks for
                    // them.
                    if (_usedImages[i %_usedImages.Count].name == LookingGlass_Search.StaticWantedImage.name)
                        image.gameObject.AddComponent<WantedImage>();
                }
            }
        }

        /// <summary>
        /// Builds a standalone UI image named after the picture, marked with WantedImage when the
        /// data is flagged as the requested image.
        /// </summary>
        private GameObject GetImageGameObject(ImageData data)
        {
            GameObject imageObj = new GameObject();
            imageObj.AddComponent<RectTransform>(); //these should be children of a content object
            imageObj.AddComponent<CanvasRenderer>();
            Image img = imageObj.AddComponent<Image>();

            imageObj.name = data.name;
            img.sprite = data.sprite;
            img.color = Color.white;

            if (data.isRequestedImage)
            {
                Debug.Log("this is the chosen image: do stuff");
                imageObj.AddComponent<WantedImage>();
            }

            return imageObj;
        }

    }
}
