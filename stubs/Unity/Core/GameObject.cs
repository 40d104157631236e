// Stand-in for the Unity engine's GameObject (UnityEngine), written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;      // a prefab or other asset: never active in the scene
		internal bool dontDestroy;  // survives scene loads (set on roots)
		bool active = true;
		Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active) return false;
				Transform p = tr.parentT;
				return (object)p == null ? !isAsset : p.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.HierarchyActiveChanged(this, was);
		}
		internal void SetActiveSilently(bool value) { active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform();
				return tr;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.required) == null) AddComponent(req.required);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Cloner.ApplyDefaults(c);
			Engine.ComponentAdded(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		// A UI component needs a RectTransform: the plain Transform is swapped for one, keeping its place.
		void ReplaceTransform()
		{
			Transform old = tr;
			var rt = new RectTransform();
			rt.go = this;
			rt.CopyLocal(old);
			rt.parentT = old.parentT;
			if ((object)old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			foreach (Transform c in old.children) { c.parentT = rt; rt.children.Add(c); }
			old.children.Clear();
			components[0] = rt;
			tr = rt;
			old.destroyed = true;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		internal Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		// This object or the nearest parent with one; active objects only.
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; (object)t != null; t = t.parentT)
				if (t.go.activeInHierarchy)
					foreach (Component c in t.go.components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T GetComponentInChildren<T>()
		{
			var list = new List<T>();
			Collect(tr, false, list, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(tr, includeInactive, list, false);
			return list.ToArray();
		}
		// Depth first, the object itself first; inactive objects only when asked for.
		static bool Collect<T>(Transform t, bool includeInactive, List<T> into, bool firstOnly)
		{
			if (!includeInactive && !t.go.activeInHierarchy) return false;
			foreach (Component c in t.go.components)
				if (c is T) { into.Add((T)(object)c); if (firstOnly) return true; }
			foreach (Transform child in t.children)
				if (Collect(child, includeInactive, into, firstOnly)) return true;
			return false;
		}

		// Calls the named method on every MonoBehaviour of this object (private ones too).
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			// Components are called whether or not this object is active in the hierarchy, whereas
			// Unity sends no messages to inactive objects.
			foreach (Component c in components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Engine.FindMethod(mb.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage: nothing on " + name + " has a method " + methodName);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
