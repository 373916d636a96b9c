/*
 * Sets the orthographic camera size from the screen's aspect ratio when the component starts, both
 * in play mode and, through ExecuteInEditMode, in the editor.
 */
using UnityEngine;
using Jalvanor.Thylacine.Commons.Util;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraAspect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        AdjustAspect();
    }

    private void AdjustAspect()
    {
        float currentAspectRatio = (float) Screen.width/(float) Screen.height;
        DataRange aspectRatios = new DataRange(16f/9f, 4f/3f);
        float percentage = aspectRatios.PercentageFromValue(currentAspectRatio);
        // Mathf.Lerp clamps its factor to 0..1, so the size stays between 540 (factor 0) and 768
        // (factor 1).
        camera.orthographicSize = Mathf.Lerp(540, 768, (percentage));
    }

}
