/*
 * Snapshots a Transform into TransformData and writes it back, sets single components of world or
 * local position, and divides vectors component by component.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util {
public static class TransformExtensions {
	
	/// <summary>
	/// Returns a data snapshot, not a new Transform.
	/// </summary>
	public static TransformData Clone(this Transform transform) {
		return ToData(transform);
	}
	
	public static TransformData ToData(this Transform transform) {
		return new TransformData() {
			position = transform.position,
			lossyScale = transform.lossyScale,
			rotation = transform.rotation,
			localPosition = transform.localPosition,
			localScale = transform.localScale,
			localRotation = transform.localRotation,
			parent = transform.parent
		};
	}
	
	
	/// <summary>
	/// Local values are applied under whatever parent is current. The parent is assigned last, and
	/// a plain parent assignment keeps the world pose, so the local values match the snapshot only
	/// when the parent stays the same. lossyScale is read-only on Transform and is not written
	/// back.
	/// </summary>
	public static void FromData(this Transform transform, ref TransformData td) {
		transform.position = td.position;
		transform.rotation = td.rotation;
		transform.localPosition = td.localPosition;
		transform.localScale = td.localScale;
		transform.localRotation = td.localRotation;
		transform.parent = td.parent;
	}
	
	public static void SetPosX(this Transform t, float x) {
		Vector3 p = t.position;
		t.position = new Vector3(x,p.y,p.z);
	}
	
	public static void SetPosY(this Transform t, float y) {
		Vector3 p = t.position;
		t.position = new Vector3(p.x,y,p.z);
	}
	
	public static void SetPosZ(this Transform t, float z) {
		Vector3 p = t.position;
		t.position = new Vector3(p.x,p.y,z);
	}
	
	public static void SetLocalPosX(this Transform t, float x) {
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(x,p.y,p.z);
	}

	public static void SetLocalPosY(this Transform t, float y) {
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x,y,p.z);
	}

	public static void SetLocalPosZ(this Transform t, float z) {
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x,p.y,z);
	}
	
	public static Vector3 Divide(this Vector3 a, Vector3 d)
    {
        Vector3 v;
        // A zero component in d gives infinity or NaN for that axis rather than an exception.
        v.x = a.x / d.x;
        v.y = a.y / d.y;
        v.z = a.z / d.z;
        return v;
    }
}
}
