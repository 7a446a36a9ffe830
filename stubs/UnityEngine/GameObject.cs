// Stands in for Unity's engine: GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		readonly Transform mTransform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.gameObject = this;
			components.Add(mTransform);
			Host.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>Active when its own flag and every parent's are set.</summary>
		public bool active
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.parent)
					if (!t.gameObject.activeSelf)
						return false;
				return true;
			}
			set { Host.ChangeActivity(this, delegate { activeSelf = value; }); }
		}

		public void SetActiveRecursively(bool state)
		{
			Host.ChangeActivity(this, delegate
			{
				foreach (GameObject g in SelfAndDescendants())
					g.activeSelf = state;
			});
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds first what the type's RequireComponent attributes name and the object lacks.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in required.types)
					if (!components.Exists(delegate(Component c) { return !c.destroyed && t.IsInstanceOfType(c); }))
						AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!Host.building && active)
				Host.Awaken(new List<GameObject> { this });
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			// Inactive descendants are walked too, so their components are returned as well;
			// Unity's GetComponentsInChildren without an includeInactive argument leaves out
			// components on inactive objects.
			foreach (GameObject g in SelfAndDescendants())
				foreach (Component c in g.components)
					if (!c.destroyed && c is T)
						found.Add((T)c);
			return found.ToArray();
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that no object has, defined or not, gives null here and an empty array from
			// FindGameObjectsWithTag; Unity throws an exception when the tag is not defined in its
			// tag list.
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Host.objects)
				if (!g.destroyed && g.tag == tag && g.active)
					found.Add(g);
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			Require(methodName, Send(methodName, null, false), SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Require(methodName, Send(methodName, value, true), SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Require(methodName, Send(methodName, null, false), options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in SelfAndDescendants())
				received |= g.Send(methodName, null, false);
			Require(methodName, received, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = mTransform; t != null; t = t.parent)
				received |= t.gameObject.Send(methodName, null, false);
			Require(methodName, received, options);
		}

		void Require(string methodName, bool received, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver && active)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls the method on every MonoBehaviour of an active object, enabled or not.</summary>
		internal bool Send(string methodName, object value, bool hasValue)
		{
			if (destroyed || !active)
				return false;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed)
					received |= b.Call(methodName, value, hasValue);
			}
			return received;
		}

		internal List<GameObject> SelfAndDescendants()
		{
			List<GameObject> all = new List<GameObject>();
			all.Add(this);
			for (int i = 0; i < all.Count; i++)
				foreach (Transform child in all[i].transform.children)
					all.Add(child.gameObject);
			return all;
		}

		/// <summary>Copies the object with its children and components; nothing is awoken yet.</summary>
		internal static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				copies[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
			return copy;
		}
	}
}
