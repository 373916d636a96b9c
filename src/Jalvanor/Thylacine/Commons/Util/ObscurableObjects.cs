/*
 * Sets the render queue of this object's renderer materials and, when recursive, of its
 * descendants' materials, both on Awake and on request. Descendants that carry their own
 * ObscurableObjects are skipped and keep the queue that their own component sets.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util {
public class ObscurableObjects : MonoBehaviour {
	[SerializeField]
	private bool _useSharedMaterial;
	[SerializeField]
	private bool _recursive=true;
	[SerializeField]
	[HideInInspector]
	private int _renderQueue = 3002;

	public int RenderQueue {
		get { return _renderQueue; }
		set { _renderQueue = value; }
	}

	public bool UseSharedMaterial {
		get { return _useSharedMaterial; }
		set { _useSharedMaterial = value; }
	}

	public bool Recursive {
		get { return _recursive; }
		set { _recursive = value; }
	}

	// Use this for initialization
	void Awake () {
		UpdateRenderers(_renderQueue);
	}

	public void UpdateRenderers() {
		UpdateRenderers(_renderQueue);
	}

	public void UpdateRenderers(int rq) {
		_renderQueue = rq;
		if (_recursive) {
			// Inactive descendants are included, and this object's own renderer is handled
			// separately below.
			Renderer[] renderers = this.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer r in renderers) {
				if (r.gameObject==this.gameObject) continue;
				if (r.gameObject.GetComponent<ObscurableObjects>()!=null) continue;
				// Changing sharedMaterials alters the material asset for every renderer that uses
				// it, whereas reading materials gives this renderer its own instances.
				if (_useSharedMaterial) {
					foreach (Material m in r.sharedMaterials) {
						if (m!=null) {
							m.renderQueue = _renderQueue;
						}
					}
				} else {
					foreach (Material m in r.materials) {
						if (m!=null) {
							m.renderQueue = _renderQueue;
						}
					}
				}
			}
		}
		if (this.renderer!=null) {
			if (_useSharedMaterial) {
				foreach (Material m in this.renderer.sharedMaterials) {
					if (m!=null) {
						m.renderQueue = _renderQueue;
					}
				}
			} else {
				foreach (Material m in this.renderer.materials) {
					if (m!=null) {
						m.renderQueue = _renderQueue;
					}
				}
			}
		}
	}

	public void ClearMaterials() {
		// Throws if this object has no renderer.
		for (int i = this.renderer.materials.Length - 1; i >= 0; i--)
			DestroyImmediate(this.renderer.materials[i]);
	}
}
}
