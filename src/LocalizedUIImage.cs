/*
 * Uses the LanguageManager translation of a stored key as a Resources path and loads that Sprite
 * onto the Image, or onto the SpriteRenderer when there is no Image, on the same object. Each
 * language can therefore map the key to its own sprite. The sprite is reloaded when the component
 * starts, when the language changes, and when the path is set through its property. It also runs
 * in edit mode.
 */
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;
using UnityEngine.UI;

	[ExecuteInEditMode]
	
	public class LocalizedUIImage : MonoBehaviour 
	{
		/// <summary>
		/// The field is public but hidden in the Inspector, so edits made through the property also
		/// reload the sprite.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		public string customImagePath;

		[ExposeProperty]
		public string LocalizedCustomPath {
			get { return customImagePath; }
			set { 
				customImagePath = value;

				if(transform.GetComponent<Image> () != null)
				{
					// If no Sprite exists at the translated path, Resources.Load returns null and
					// the image is cleared.
					transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>(LanguageManager.Singleton.GetValue(customImagePath));
				}
				else if(transform.GetComponent<SpriteRenderer> () != null)
				{
					transform.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(LanguageManager.Singleton.GetValue(customImagePath));
				}
			}
		}

		void Start()
		{
			AdjustImage();
		}
	
		void OnEnable()
		{
			// Subscribing in OnEnable and unsubscribing in OnDisable means only enabled components
			// respond to language changes.
			LanguageManager.OnChange += AdjustImage;
		}
	
		void OnDisable()
		{
			 LanguageManager.OnChange -= AdjustImage;
		}
	
		void AdjustImage()
		{
			// The Image takes precedence; the SpriteRenderer is used only when no Image is
			// present, and an object with neither is left unchanged.
			if(transform.GetComponent<Image> () != null)
			{
				transform.GetComponent<Image> ().sprite = Resources.Load<Sprite>(LanguageManager.Singleton.GetValue(customImagePath));
			}
			else if(transform.GetComponent<SpriteRenderer> () != null)
			{
				transform.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(LanguageManager.Singleton.GetValue(customImagePath));
			}
		}
	}
