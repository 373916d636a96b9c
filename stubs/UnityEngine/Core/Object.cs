// Stand-in for UnityEngine.Object (Unity engine, not here): names, destroyed-is-null equality, Destroy,
// Instantiate (deep clone of a GameObject with its components, references re-pointed into the clone) and Find*.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Equality treats a destroyed object as null, and Destroy, Instantiate and the Find calls pass
	/// through to PlayerLoop. FindObjectsOfType searches only the components list, which holds no
	/// Transform, so asking for Transform finds nothing, unlike Unity.
	/// </summary>
	public enum HideFlags { HideInHierarchy = 1 }

	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return !Alive(b);
			if (ReferenceEquals(b, null)) return !Alive(a);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static void Destroy(Object obj, float t = 0f) { PlayerLoop.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = PlayerLoop.Clone(original);
			Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return clone;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)PlayerLoop.Clone(original); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
				return PlayerLoop.AllObjects().Where(g => g.activeInHierarchy).ToArray();
			Object[] found = PlayerLoop.AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
			// As the engine: the array's element type is the type asked for, so `as T[]` works.
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}
}
