// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not here): components on a
// GameObject; the player loop (PlayerLoop.cs) sends them their messages, runs their coroutines and Invokes.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Component look-ups go to the owning GameObject, while enabling, coroutines and Invoke go to
	/// PlayerLoop, which sends OnEnable or OnDisable as the enabled flag changes.
	/// </summary>
	public class Component : Object
	{
		GameObject m_GameObject;
		internal void Attach(GameObject go) { m_GameObject = go; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.transform; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public bool CompareTag(string t) { return m_GameObject.tag == t; }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; PlayerLoop.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutine(this, routine, null); }
		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutine(this, null, routine); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }

		public static void print(object message) { Debug.Log(message); }
	}
}
