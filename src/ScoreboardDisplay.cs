/*
 * A UI element with button fields whose Show and Hide are empty, so showing or hiding it changes
 * no state.
 */
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardDisplay : IUIElement
{
	public GameObject buttonParent;
	public GameObject buttonPrefab;
	public Button cancelButt;

	public override void Show(bool forceShow = false)
    {

    }

	public override void Hide(bool forceHide = false)
    {
       
    }
}
