// Stand-in for UnityEngine.GameObject (Unity engine, not here): a named object with a Transform and components,
// active state over its hierarchy, and the component and scene look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Component look-ups scan the Transform first and then the components in the order they were
	/// added; activation changes and added components are reported to PlayerLoop, which sends the
	/// matching messages.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_Active = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = components.Any(t => t == typeof(RectTransform));
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.Attach(this);
			PlayerLoop.Register(this);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed || !m_Active) return false;
				Transform p = m_Transform.parent;
				return p == null ? !PlayerLoop.IsAssetRoot(this) : p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool before = activeInHierarchy;
			m_Active = value;
			PlayerLoop.ActiveChanged(this, before);
		}

		internal void ReplaceTransform(Transform t)
		{
			Transform old = m_Transform;
			t.CopyFrom(old);
			m_Transform = t;
			t.Attach(this);
			foreach (Transform c in old.children.ToArray()) c.SetParent(t, false);
			if (old.parent != null) { int i = old.GetSiblingIndex(); old.parent.children[i] = t; t.parentT = old.parent; }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
				return m_Transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			PlayerLoop.Added(c);
			return c;
		}

		IEnumerable<Component> All() { return new Component[] { m_Transform }.Concat(components); }
		public Component GetComponent(Type type) { return All().FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return All().OfType<T>().FirstOrDefault(); }
		public Component[] GetComponents(Type type) { return All().Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return All().OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> Subtree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform c in m_Transform.children.ToArray())
				foreach (GameObject g in c.gameObject.Subtree(includeInactive)) yield return g;
		}
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Subtree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// The options argument is ignored, so a message that no component takes logs nothing;
		/// Unity's RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) PlayerLoop.CallMessage(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in PlayerLoop.RootObjects())
				{
					if (root.name != parts[0]) continue;
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) t = root.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return PlayerLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// Each primitive gets a MeshRenderer and a BoxCollider but no MeshFilter, whereas
			// Unity gives it a mesh and a collider fitted to the shape, such as a SphereCollider
			// for a sphere.
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}

	public enum SendMessageOptions { RequireReceiver }
}
