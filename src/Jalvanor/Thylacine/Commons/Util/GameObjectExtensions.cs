/*
 * Computes a 2D bounding rectangle for a game object as a Vector4 of (left, top, right, bottom) in
 * world space, and moves objects so that one of their anchors lines up with a point or another
 * object. The rectangle comes either from an orthographic camera's view or from renderer bounds
 * merged over all children. The shorter GetDataRect overloads turn every omitted flag on. AnchorTo
 * with a position places a temporary object at that point and passes it to the OtherAnchor
 * overload, which attaches an AnchorControl, forces one update and then removes the control.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util {
public static class GameObjectExtensions {

	public static Vector4 GetDataRect(this GameObject go) {
		return go.GetDataRect(true);
	}

	public static Vector4 GetDataRect(this GameObject go, bool recursive) {
		return go.GetDataRect(recursive, true);
	}

	public static Vector4 GetDataRect(this GameObject go, bool recursive, bool useMargins) {
		return go.GetDataRect(recursive, useMargins, true);
	}

	/// <summary>
	/// Vector4.zero serves as "no bounds", so an object with no renderer and no child bounds yields
	/// zero. For example, renderer bounds centred at (2,1) with extents (1,0.5) give (1,1.5,3,0.5).
	/// </summary>
	public static Vector4 GetDataRect(this GameObject go, bool recursive, bool useMargins, bool useInactiveObjects) {
		Vector4 rect = Vector4.zero;
		// The camera branch ignores the recursive and inactive flags. For example,
		// orthographicSize 5 with aspect 1.6 at the origin gives (-8,5,8,-5).
		if (go.camera!=null) { // orthographic camera
			float vExtent = go.camera.orthographicSize;
			float hExtent = vExtent * go.camera.aspect;
			rect.x = go.transform.position.x-hExtent;
			rect.y = go.transform.position.y+vExtent;
			rect.z = go.transform.position.x+hExtent;
			rect.w = go.transform.position.y-vExtent;
		} else if (useInactiveObjects || go.activeSelf) {
			if (go.renderer!=null) {
				rect = new Vector4(
					go.renderer.bounds.center.x - go.renderer.bounds.extents.x,
					go.renderer.bounds.center.y + go.renderer.bounds.extents.y,
					go.renderer.bounds.center.x + go.renderer.bounds.extents.x,
					go.renderer.bounds.center.y - go.renderer.bounds.extents.y
				);
			}
			if (recursive) {
				for (int i=0; i<go.transform.childCount; i++) {
					Vector4 r = go.transform.GetChild(i).gameObject.GetDataRect(recursive, useMargins, useInactiveObjects);
					// Children without bounds are skipped, so they cannot pull the union towards
					// the origin.
					if (r == Vector4.zero) { continue; }
					// A parent without its own renderer starts from zero, so the first child's
					// rectangle is taken whole rather than merged with (0,0,0,0).
					if (rect == Vector4.zero) {
						rect = r;
					} else {
						if (r.x < rect.x) { rect.x = r.x; }
						if (r.y > rect.y) { rect.y = r.y; }
						if (r.z > rect.z) { rect.z = r.z; }
						if (r.w < rect.w) { rect.w = r.w; }
					}
				}
			}
			if (useMargins) {
				Debug.LogError("useMargins not implemented");
			}
		}
		return rect;
	}
	
	public static void AnchorTo(this GameObject go, Anchor a, Vector3 position) {
		go.AnchorTo(a, position, null);
	}

	public static void AnchorTo(this GameObject go, Anchor a, Vector3 position, Transform localToObject) {
		// The temporary object lets a local position under localToObject be resolved into world
		// space before anchoring.
		GameObject tempPos = new GameObject("tempAnchorPosition");
		if (localToObject!=null) {
			tempPos.transform.parent = localToObject;
		}
		if (localToObject!=null) {
			tempPos.transform.localPosition = position;
		} else {
			tempPos.transform.position = position;
		}			
		go.AnchorTo(a, new OtherAnchor(tempPos));
		// AnchorTo has already run synchronously above, so the object is only needed until then.
		GameObject.Destroy(tempPos);
	}
	
	public static void AnchorTo(this GameObject go, Anchor a, OtherAnchor b) {
		AnchorControl ac = go.AddComponent<AnchorControl>();
		ac.anchor = a;
		ac.otherAnchor = b;
		ac.ForceUpdate();
		GameObject.Destroy(ac);
	}

	
}

}
