using UnityEngine;

public abstract class IUIElement : MonoBehaviour
{

	// System variables.
	[HideInInspector]
	public bool showRequested;
	[HideInInspector]
	public bool shown;

	/// <summary>
	/// Animation component that this object has
	/// </summary>
	public Jalvanor.Parakeet.Utils.AnimationUtil animationComp;

	/// <summary>
	/// Gets the animations component that is on THIS object
	/// </summary>
	/// <value>The animation comp.</value>
	public Jalvanor.Parakeet.Utils.AnimationUtil AnimationComp
	{
		get
		{
			if (animationComp == null)
			{
				animationComp = gameObject.GetComponent<Jalvanor.Parakeet.Utils.AnimationUtil>();

				///	If it's still null, we have a problem
				if (animationComp == null)
				{
					Debug.LogError("IUIElement:AnimationComp property : " + gameObject.name + " is asking for the AnimationUtil, but it is not even on this object...");
				}
			}

			return animationComp;
		}
	}

	/// <summary>
	///  REQUEST that this element be shown.
	///  Will NOT be shown until all other elemnts have hidden.
	/// </summary>
	public void RequestShow()
	{
		this.showRequested = true;
	}

	/// <summary>
	/// Trigger this element to show up.
	/// </summary>
	public abstract void Show(bool forceShow = false);

	/// <summary>
	///  Trigger this element to hide.
	/// </summary>
	public abstract void Hide(bool forceHide = false);
}
