using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.View {
	/// <summary>
	/// Accordion menu.
	/// </summary>
	[ExecuteInEditMode]
	public class AccordionMenu : MonoBehaviour {
		
		/// <summary>
		/// The data provider.
		/// </summary>
		[SerializeField]
		private List<AccordionMenuItemData> dataProvider;
		
		/// <summary>
		/// The vertical gap between items.
		/// </summary>
		[SerializeField]
		private float verticalGap;

		/// <summary>
		/// The item renderer.
		/// </summary>
		[SerializeField]
		private AccordionMenuItemRenderer itemRenderer;

		public event ItemRendererClickHandler ItemRendererClickHandler;

		/// <summary>
		/// Gets or sets the vertical gap between items.
		/// </summary>
		/// <value>The vertical gap.</value>
		public float VerticalGap {
			get {
				return verticalGap;
			}
			set {
				verticalGap = value;
				UpdateDataProvider();
			}
		}
		
		/// <summary>
		/// Gets or sets the item renderer.
		/// </summary>
		/// <value>The item renderer.</value>
		public AccordionMenuItemRenderer ItemRenderer {
			get {
				return itemRenderer;
			}
			set {
				itemRenderer = value;
				Render();
				UpdateDataProvider();
			}
		}

		/// <summary>
		/// Gets or sets the items data.
		/// </summary>
		/// <value>The items data.</value>
		public List<AccordionMenuItemData> DataProvider {
			get {
				return dataProvider;
			}
			set {
				dataProvider = value;
				Render();
				UpdateDataProvider();
			}
		}

		private void Render() {
			if(itemRenderer == null) {
				return;
			}
			RemoveAllChildren(gameObject);
			if(dataProvider != null) {
				foreach(var menuData in dataProvider) {
					RenderAccordionMenuItem(menuData, gameObject);
				}
			}
		}

		private void RemoveAllChildren(GameObject obj) {
			var objs = new List<GameObject>();
			if(obj != null) {
				foreach(Transform child in obj.transform) {
					objs.Add(child.gameObject);
				}
				objs.ForEach(child => DestroyImmediate(child));
			}
		}

		private void RenderAccordionMenuItem(AccordionMenuItemData data, GameObject parent) {
			var item = CreateItem(data, parent);
			foreach(var childData in data.Children) {
				RenderAccordionMenuItem(childData, item.gameObject);
			}
		}

		/// <summary>
		/// Updates the items data.
		/// </summary>
		public void UpdateDataProvider() {
			if(itemRenderer == null || dataProvider == null) {
				return;
			}
			StartCoroutine(LayOutItemsNextFrame());
		}

		/// <summary>
		/// Lays out the items one frame later, once their bounds are known.
		/// </summary>
		/// <returns>Nothing</returns>
		private IEnumerator LayOutItemsNextFrame() {
			yield return new WaitForSeconds(0f);
			var y = 0f;
			foreach(Transform child in gameObject.transform) {
				y = UpdateItemRenderer(child.gameObject.GetComponent<AccordionMenuItemRenderer>(), y);
			}
		}

		/// <summary>
		/// Updates the item renderer.
		/// </summary>
		/// <param name="renderer">Item renderer.</param>
		/// <param name="y">The y coordinate.</param>
		private float UpdateItemRenderer(AccordionMenuItemRenderer renderer, float y) {
			renderer.transform.localPosition = new Vector3(0f, y, 0f);

			var height = renderer.gameObject.renderer.bounds.size.y;
			y -= height + verticalGap;

			var yChildren = -(height + verticalGap);
			foreach(Transform child in renderer.transform) {
				if(renderer.AccordionMenuItemData.Expanded) {
					child.gameObject.SetActive(true);
					yChildren = UpdateItemRenderer(child.gameObject.GetComponent<AccordionMenuItemRenderer>(), yChildren);
				} else {
					child.gameObject.SetActive(false);
				}
			}

			return y + yChildren + height + verticalGap;
		}
		
		/// <summary>
		/// Creates the item with its data.
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="data">Data.</param>
		private AccordionMenuItemRenderer CreateItem(AccordionMenuItemData data, GameObject parent) {
			var newOne = Instantiate(itemRenderer) as AccordionMenuItemRenderer;
			newOne.AccordionMenuItemData = data;
			newOne.transform.parent = parent.transform;
			newOne.AccordionMenu = this;
			return newOne;
		}

		public void HandleItemRendererClick(AccordionMenuItemRenderer renderer) {
			renderer.AccordionMenuItemData.Expanded = !renderer.AccordionMenuItemData.Expanded;
            if (ItemRendererClickHandler != null)
            {
                ItemRendererClickHandler(this, renderer);
            }
            UpdateDataProvider();
		}	
	}
}
