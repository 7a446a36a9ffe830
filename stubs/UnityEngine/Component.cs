// Stands in for Unity's engine: Component, Behaviour and MonoBehaviour, with the script messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			gameObject.BroadcastMessage(methodName, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessageUpwards(methodName, options);
		}

		/// <summary>A field-for-field copy for Instantiate, not yet awoken.</summary>
		internal virtual Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = false;
			return c;
		}

		internal virtual void Awake()
		{
		}

		internal virtual void Enabled(bool on)
		{
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		internal bool enableSent;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				if (awoken && !destroyed && gameObject.active)
					SendEnabled(value);
			}
		}

		/// <summary>OnEnable or OnDisable, once for each change.</summary>
		internal void SendEnabled(bool on)
		{
			if (enableSent == on)
				return;
			enableSent = on;
			Enabled(on);
		}

		internal override Component Clone()
		{
			Behaviour b = (Behaviour)base.Clone();
			b.enableSent = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Host.ScheduleInvoke(this, methodName, time);
		}

		internal override void Awake()
		{
			Call("Awake", null, false);
		}

		internal override void Enabled(bool on)
		{
			Call(on ? "OnEnable" : "OnDisable", null, false);
		}

		/// <summary>Start runs once, before the first update of an enabled script.</summary>
		internal void StartOnce()
		{
			if (started)
				return;
			started = true;
			Call("Start", null, false);
		}

		/// <summary>Calls the script's method of that name (any access), picking the overload that takes the value.</summary>
		internal bool Call(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Find(GetType(), methodName, hasValue ? value : null, hasValue);
			if (m == null)
				return false;
			try
			{
				m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				// The script's exception escapes to whoever sent the message; Unity instead logs
				// an exception thrown in a script message and carries on.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal bool Has(string methodName)
		{
			return Find(GetType(), methodName, null, false) != null;
		}

		static MethodInfo Find(Type type, string methodName, object value, bool hasValue)
		{
			string key = type.FullName + "." + methodName + "(" + (hasValue ? (value == null ? "null" : value.GetType().FullName) : "") + ")";
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found))
				return found;
			MethodInfo none = null;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
						continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 && none == null)
						none = m;
					else if (hasValue && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
						found = m;
				}
			}
			found = found ?? none;
			sMethods[key] = found;
			return found;
		}

		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)Activator.CreateInstance(GetType());
			// Copies every public instance field declared outside this assembly, delegates
			// included, and no private one; Unity's Instantiate copies serialized fields instead,
			// so private SerializeField fields are copied there and delegate fields are not.
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly)
					f.SetValue(b, f.GetValue(this));
			b.enabled = enabled;
			return b;
		}
	}
}
