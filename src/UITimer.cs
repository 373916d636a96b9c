using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Jalvanor.Parakeet.Flow;

public class UITimer : MonoBehaviour
{
/*******************************************/
#region Member Variables
/*******************************************/

public float Progress;
public List<GameObject> _timeSteps = new List<GameObject>();

#endregion
//------------
/*******************************************/
#region Public Methods
/*******************************************/
/// <summary>
/// Resets this instance.
/// </summary>
public void Reset()
{
    SetProgress(0f);
}
 
/// <summary>
///     Display the question time Progress on the screen.
/// </summary>
/// <param name="progress">The response progress.</param>
public void SetProgress(float progress)
{
    // Inverse progress. 0 - 1 means, 0: nothing, 1: everything
    progress = Mathf.Clamp01(1 - progress);

    int shownSteps = Mathf.FloorToInt(_timeSteps.Count * progress);
    for(int i=0; i < _timeSteps.Count; i++)
    {
        _timeSteps[i].GetComponent<Image>().enabled = (i < shownSteps);
    }
}

#endregion
//------------
}
