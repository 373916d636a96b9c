/*
 * Draws a progress bar by moving the right anchor of Stuff, with an icon that IsAnswer switches
 * between the question and answer sprites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIAudioBar : MonoBehaviour {

        
    public Image Icon;
    public RectTransform Stuff;
    public Sprite QuestionIcon;
    public Sprite AnswerIcon;

    public bool IsAnswer
    {
        set
        {
            Icon.sprite= value? AnswerIcon:QuestionIcon;
        }
    }

    
    [Range(0,1)]
    public float p;
    public float ZeroPos =1100;


    // Update is called once per frame
    public void Update()
    {
        SetProgress(p);
    }
    public void SetProgress(float progress)
    {
        // Progress 0 gives 7% width and 1 gives full width, e.g. 0.5 gives 0.535; Update reapplies
        // p every frame, also in the editor.
        Stuff.anchorMax = new Vector2(Mathf.Lerp(0.07f, 1, progress),1);
    }
}
