/*
 * Holds one node of the accordion menu's data tree: an arbitrary payload, a list of child nodes,
 * an expanded flag that starts true and a string-keyed property bag. AccordionMenu flips Expanded
 * on each click and reads it to show or hide the child items.
 */
using System.Collections.Generic;

namespace Jalvanor.Thylacine.Commons.View {
	public class AccordionMenuItemData {

		private object data;
		private bool expanded = true;
		private List<AccordionMenuItemData> children;
		private Dictionary<string, object> properties;

		public AccordionMenuItemData(object data) {
			this.data = data;
			this.children = new List<AccordionMenuItemData>();
			this.properties = new Dictionary<string, object>();
		}

		public object Data {
			get {
				return data;
			}
		}

		public List<AccordionMenuItemData> Children {
			get {
				return children;
			}
			set {
				children = value;
			}
		}

		public void Add(AccordionMenuItemData data) {
			children.Add(data);
		}

		public void SetProperty(string name, object value) {
			properties[name] = value;
		}
      
		/// <summary>
		/// Reads the dictionary directly, so a name that was never set throws KeyNotFoundException.
		/// </summary>
		public object GetProperty(string name) {
			return properties[name];
		}

		public bool Expanded {
			get {
				return expanded;
			}
			set {
				expanded = value;
			}
		}

		public bool HasChildren {
			get {
				return children.Count > 0;
			}
		}
	}
}
