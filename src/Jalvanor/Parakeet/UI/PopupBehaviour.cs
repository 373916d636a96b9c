using System.Collections;
using Jalvanor.Parakeet.Core;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Jalvanor.Parakeet.UI
{
	[RequireComponent(typeof(AnimationUtil))]
	public class PopupBehaviour : IUIElement
	{

		#region PUBLIC VARIABLES //*************************************************************
		public LocalizedText titleLabel;
		public LocalizedText contentLabel;
		public GameObject buttonParent;
		public GameObject buttonPrefab;
		public Button cancelButt;

		/// <summary>
		/// THis is called when one of the buttons is pressed
		/// It's ignored unless someone registers this popup as 'interested' by using onDismiss, which is called automatically just before self-destruction of a popup.
		/// </summary>
		public DismissPopup onDismiss;

		/// <summary>
		/// Called when this popup is cancelled from top right
		/// </summary>
		public System.Action onCancel;

		/// <summary>
		/// Called when this popup is closed for whatever reason
		/// </summary>
		public System.Action popupDismissed;


		#endregion


		#region PUBLIC METHODS //***************************************************************
		/// <summary>
		/// Shows this instance.
		/// </summary>
		public override void Show(bool forceShow = false)
		{
			this.gameObject.SetActive(true);
			AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);

			UISystem.popupShowing = true;
		}

		/// <summary>
		/// Hides this instance.
		/// </summary>
		public override void Hide(bool forceHide = false)
		{
			AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack);

			UISystem.popupShowing = false;
		}

		/// <summary>
		/// Initializes the popup with the correct button count, given texts etc
		/// </summary>
		/// <param name="errorTitleKey">Error title key.</param>
		/// <param name="errorMessageKey">Error message key.</param>
		/// <param name="onDismissFunc">On dismiss func.</param>
		/// <param name="buttons">Buttons.</param>
		public void Initialize(string errorTitleKey, string errorMessageKey, DismissPopup onDismissFunc, System.Action onCancelFunc, params string[] buttons)
		{

			//title of popup
			if (titleLabel == null)
			{
				Debug.LogError("PopupBehaviour:Initialize : Cannot display error title since no reference to localizedText component.");
			}
			else
			{
				titleLabel.LocalizedCustomText = errorTitleKey;
			}

			//content/message of popup	
			if (contentLabel == null)
			{
				Debug.LogError("PopupBehaviour:Initialize : Cannot display error content since no reference to localizedText component.");
			}
			else
			{
				contentLabel.LocalizedCustomText = errorMessageKey;
			}

			//the action to perform when a button is pressed
			onDismiss = onDismissFunc;

			//cancel button
			if (cancelButt == null)
			{
				Debug.LogError("PopupBehaviour:Initialize : Cannot Cancel popup since no cancel button assigned.");
			}
			else
			{
				cancelButt.onClick.AddListener(delegate()
				{
					Close();
				});
			}

			onCancel = onCancelFunc;

			//buttons 
			if (buttonParent == null)
			{
				Debug.LogError("PopupBehaviour:Initialize : Cannot display buttons since no reference to button parent.");
			}
			else if (buttonParent.transform.childCount == 0 && buttonPrefab == null)
			{
				Debug.LogError("PopupBehaviour:Initialize : Missing button prefab.");
			}
			else
			{
				int reuse = 0;
				int reuseMax = buttonParent.transform.childCount;
				foreach (string text in buttons)
				{
					//loop through buttons
					if (reuse < reuseMax)
					{
						//reuse buttons that are already in the UI
						GameObject button = buttonParent.transform.GetChild(reuse).gameObject;
						button.transform.SetParent(buttonParent.transform);
						button.transform.localScale = Vector3.one;
						if (buttonPrefab == null)
						{
							buttonPrefab = button;
						}
						//attach the cb when pressed
						Button butt = button.GetComponent<Button>();
						butt.onClick.AddListener(delegate()
						{
							ButtonPressed(butt.gameObject);
						});
						//set the button's text
						LocalizedText lab = button.GetComponentInChildren<LocalizedText>();
						lab.LocalizedCustomText = text;
						reuse++;
					}
					else if (buttonPrefab != null)
					{
						//create and setup the buttons
						GameObject button = Instantiate(buttonPrefab) as GameObject;
						button.transform.SetParent(buttonParent.transform);
						button.transform.localScale = Vector3.one;
						//attach the cb when pressed
						Button butt = button.GetComponent<Button>();
						butt.onClick.AddListener(delegate()
						{
							ButtonPressed(butt.gameObject);
						});
						//set the button's text
						LocalizedText lab = button.GetComponentInChildren<LocalizedText>();
						lab.LocalizedCustomText = text;
					}
					else
					{
						Debug.LogError("PopupBehaviour:Initialize : Missing button prefab.");
					}
				}
			}
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// Close this instance.
		/// </summary>
		public void Close()
		{
			///	Audio Feedback
			Audio.Singleton.SFX.Play("Audio/Button");

			//inform requester popup has been dismissed
			if (onCancel != null)
			{
				onCancel();
			}
			if (popupDismissed != null)
			{
				popupDismissed();
			}

			//animate popup out
			Hide();

			StartCoroutine(DestroyPopup());
		}

		/// <summary>
		/// Called when one of the popup buttons is pressed.
		/// </summary>
		/// <param name="button">Button.</param>
		public void ButtonPressed(GameObject button)
		{
			///	Audio Feedback
			Audio.Singleton.SFX.Play("Audio/Button");

			int buttonIndex = -1;

			if (buttonParent == null)
			{
				Debug.LogError("PopupBehaviour:ButtonPressed : Missing button parent? Not doing anything");
				return;
			}
			else
			{
				Transform buttonTransform = button.transform;
				buttonIndex = buttonTransform.GetSiblingIndex();
			}

			if (buttonIndex == -1)
			{
				Debug.LogError("PopupBehaviour:ButtonPressed : Button index of " + button.name + " could not be determined. Not doing anything");
				return;
			}

			//this popup closes: a popup shown by the callbacks below sets the flag again
			UISystem.popupShowing = false;

			//if an action was defined for the button defined
			if (onDismiss != null)
			{
				//invoke the requester cb
				onDismiss(buttonIndex);
			}
			if (popupDismissed != null)
			{
				popupDismissed();
			}

			iTween.Stop(this.gameObject);
			GameObject.Destroy(this.gameObject);
		}


		#endregion


		/// <summary>
		/// Destroys this popup
		/// </summary>
		IEnumerator DestroyPopup()
		{
			yield return new WaitForSeconds(AnimationComp.DissappearAnimDuration);
			UISystem.popupShowing = false;
			iTween.Stop(this.gameObject);
			GameObject.Destroy(this.gameObject);
		}
	}
}
