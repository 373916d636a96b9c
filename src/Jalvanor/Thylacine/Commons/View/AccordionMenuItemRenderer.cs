/*
 * Serves as the abstract base for one menu item view: assigning AccordionMenuItemData stores the
 * data and calls the subclass's OnDataUpdate. Start adds a BoxCollider so the item receives mouse
 * events. A mouse release forwards the click to the menu set through AccordionMenu, which must be
 * assigned before that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.View {
	public abstract class AccordionMenuItemRenderer : MonoBehaviour {

		public abstract void OnDataUpdate(AccordionMenuItemData data);

		public TextAnchor boxColliderAnchor = TextAnchor.LowerLeft;

		protected virtual void Start() {
			gameObject.AddComponent<BoxCollider>();
			StartCoroutine(FitBoxCollider());
		}

		private IEnumerator FitBoxCollider() {
			yield return new WaitForSeconds(0f);
			var c = gameObject.GetComponent<BoxCollider>();
			c.size = gameObject.renderer.bounds.size;
			if(boxColliderAnchor == TextAnchor.LowerLeft) {
				// Moving the center by half the size puts the box's lower-left corner at the local
				// origin.
				c.center = new Vector3(c.size.x / 2f, c.size.y / 2, 0f);
			}
		}

		private AccordionMenuItemData data;

		public AccordionMenuItemData AccordionMenuItemData {
			get {
				return data;
			}
			set {
				data = value;
				OnDataUpdate(value);
			}
		}

		private AccordionMenu menu;

		public AccordionMenu AccordionMenu {
			set {
				menu = value;
			}
		}

		private void OnMouseUp() {
			menu.HandleItemRendererClick(this);
		}
	}
}
