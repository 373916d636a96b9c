// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction; Unity engine, not here): runtime listeners plus serialized persistent calls invoked by reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A call wired "in the inspector": target.methodName(argument) — argument converted from string, or objectArgument.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public string argument;
		public Object objectArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] List<Delegate> m_Runtime;

		List<PersistentCall> Calls { get { return m_PersistentCalls ??= new List<PersistentCall>(); } }
		List<Delegate> Runtime { get { return m_Runtime ??= new List<Delegate>(); } }

		public IEnumerable<PersistentCall> PersistentCalls { get { return Calls; } }

		/// <summary>
		/// Unity's UnityEvent has no public method like this; there, persistent calls come from the
		/// inspector or editor-only tools.
		/// </summary>
		public void AddPersistentListener(Object target, string methodName, string argument = null)
		{
			Calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}
		public void AddPersistentListener(Object target, string methodName, Object argument)
		{
			Calls.Add(new PersistentCall { target = target, methodName = methodName, objectArgument = argument });
		}

		protected void AddDelegate(Delegate d) { if (d != null) Runtime.Add(d); }

		protected Delegate[] RuntimeListeners() { return Runtime.ToArray(); }
		// Persistent calls run before the runtime listeners.
		protected void InvokePersistentCalls(bool hasArg, object arg)
		{
			foreach (PersistentCall call in Calls.ToArray()) InvokePersistent(call, hasArg, arg);
		}

		static void InvokePersistent(PersistentCall call, bool hasArg, object arg)
		{
			if (call.target == null || string.IsNullOrEmpty(call.methodName)) return;
			bool fixedArg = call.argument != null || !ReferenceEquals(call.objectArgument, null);
			MethodInfo zero = null, one = null;
			for (Type t = call.target.GetType(); t != null && (zero == null || one == null); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != call.methodName || m.ContainsGenericParameters) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					else if (n == 1 && one == null && (fixedArg || !hasArg || Accepts(m.GetParameters()[0].ParameterType, arg))) one = m;
				}
			object[] args;
			MethodInfo method;
			if (one != null && fixedArg) { method = one; args = new[] { Convert(call, one.GetParameters()[0].ParameterType) }; }
			else if (one != null && hasArg) { method = one; args = new[] { arg }; }
			else if (zero != null) { method = zero; args = null; }
			else if (one != null) { method = one; args = new[] { Convert(call, one.GetParameters()[0].ParameterType) }; }
			else { Debug.LogWarning("UnityEvent: no method " + call.target.GetType().Name + "." + call.methodName); return; }
			try { method.Invoke(call.target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		}

		static bool Accepts(Type p, object arg) { return arg == null ? !p.IsValueType : p.IsInstanceOfType(arg); }

		static object Convert(PersistentCall call, Type p)
		{
			if (!ReferenceEquals(call.objectArgument, null) && p.IsInstanceOfType(call.objectArgument)) return call.objectArgument;
			string s = call.argument;
			// An Object argument is looked up by name at each invoke here, while Unity keeps the
			// reference itself in the serialized call.
			if (typeof(Object).IsAssignableFrom(p)) return FindByName(call.target, s, p);
			if (s == null) return p.IsValueType ? Activator.CreateInstance(p) : null;
			if (p == typeof(string)) return s;
			if (p.IsEnum) return Enum.Parse(p, s, true);
			return System.Convert.ChangeType(s, p, CultureInfo.InvariantCulture);
		}

		// An Object argument given by name: the first object of that name under the target's GameObject (inactive too).
		static object FindByName(Object target, string name, Type p)
		{
			GameObject root = target as GameObject ?? (target as Component)?.gameObject;
			if (root == null || name == null) return null;
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				if (t.gameObject.name != name) continue;
				if (p == typeof(GameObject)) return t.gameObject;
				Component c = t.gameObject.GetComponent(p);
				if (c != null) return c;
			}
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }
		public void Invoke()
		{
			InvokePersistentCalls(false, null);
			foreach (UnityAction a in RuntimeListeners()) a();
		}
	}

	/// <summary>
	/// Unity's UnityEvent&lt;T0&gt; has a public AddListener; here only a subclass can add runtime
	/// listeners through AddDelegate.
	/// </summary>
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokePersistentCalls(true, arg0);
			foreach (UnityAction<T0> a in RuntimeListeners()) a(arg0);
		}
	}
}
