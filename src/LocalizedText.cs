/*
 * Shows, in the Text component on the same object, the LanguageManager translation of a stored key
 * followed by a suffix that is not translated. The text is rebuilt when the component starts, when
 * the language changes, and when either value is set through its property. It also runs in edit
 * mode.
 */
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;
using UnityEngine.UI;

	[ExecuteInEditMode]
	
	public class LocalizedText : MonoBehaviour 
	{
		[HideInInspector][SerializeField]
		private string customText;

		/// <summary>
		/// Setting the key through this property updates the shown text at once; writing the
		/// serialized field directly does not.
		/// </summary>
		[ExposeProperty]
		public string LocalizedCustomText {
			get { return customText; }
			set { 
				customText = value;
			

				if(transform.GetComponent<Text> () != null)
				{
					transform.GetComponent<Text> ().text = LanguageManager.Singleton.GetValue(customText) + notLocalizedAddition;
				}
			}
		}

		/// <summary>
		/// Added after the translation as it is; for example, a key translated as "Score" with ":
		/// 10" shows "Score: 10".
		/// </summary>
		private string notLocalizedAddition = string.Empty;

	public string NotLocalizedAddition {
		get {
			return this.notLocalizedAddition;
		}
		set {
			notLocalizedAddition = value;

			if(transform.GetComponent<Text> () != null)
			{
				transform.GetComponent<Text> ().text = LanguageManager.Singleton.GetValue(customText) + notLocalizedAddition;
			}
		}
	}

		void Start()
		{
			AdjustText();
		}
	
		void OnEnable()
		{
			// Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled or destroyed
			// components from handling language changes.
			LanguageManager.OnChange += AdjustText;
		}
	
		void OnDisable()
		{
			LanguageManager.OnChange -= AdjustText;
		}
	
		void AdjustText()
		{
			// Objects without a Text component are left unchanged.
			if(transform.GetComponent<Text> () != null)
			{
				transform.GetComponent<Text> ().text = LanguageManager.Singleton.GetValue(customText) + notLocalizedAddition;
			}
		}
	}
