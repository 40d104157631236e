// The Unity engine stand-in's serialization rules: default values of serialized fields and Instantiate's copy; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		/// <summary>
		/// Custom classes nest at most 7 levels here before a field is left null or uncopied, while
		/// Unity's serializer stops at a depth of 10.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// ---- which fields Unity serializes ----
		// Public or [SerializeField], not static, readonly or [NonSerialized], of a type Unity serializes.
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType, true))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (IsList(t)) return allowCollection && Serializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true; // Vector3, Color, ...
			return IsCustom(t);
		}

		// A [Serializable] class or struct of the game or a stand-in (not a delegate or a framework type).
		static bool IsCustom(Type t)
		{
			string ns = t.Namespace ?? "";
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& !(t.IsValueType && ns == "UnityEngine") && !ns.StartsWith("System") && !ns.StartsWith("Newtonsoft");
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object New(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// ---- defaults when a component is created: "" for strings, empty lists and arrays, new [Serializable] instances ----
		internal static void ApplyDefaults(object target) { ApplyDefaults(target, 0); }

		static void ApplyDefaults(object target, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object v = f.GetValue(target), nv = Defaulted(v, f.FieldType, depth);
				if (!ReferenceEquals(v, nv) || (nv != null && f.FieldType.IsValueType && IsCustom(f.FieldType))) f.SetValue(target, nv);
			}
		}

		static object Defaulted(object v, Type t, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum) return v;
			if (v == null)
			{
				if (t == typeof(string)) return "";
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				if (IsList(t)) return Activator.CreateInstance(t);
				if (!IsCustom(t) || depth >= MaxDepth) return null;
				v = New(t);
			}
			if (t.IsArray || IsList(t))
			{
				var items = (IList)v;
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				if (IsCustom(et) || et == typeof(string))
					for (int i = 0; i < items.Count; i++) items[i] = Defaulted(items[i], et, depth + 1);
				return v;
			}
			if (IsCustom(t) && depth < MaxDepth) ApplyDefaults(v, depth + 1); // a struct is changed in its box
			return v;
		}

		// ---- Instantiate ----
		// Clones the whole hierarchy of the original's GameObject: serialized fields are copied, references into
		// the hierarchy are pointed at their clones; Awake/OnEnable run once everything is copied.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("Instantiate: nothing to copy (null)");
			// An Object that is neither a GameObject nor a Component throws InvalidCastException
			// at this cast, whereas Unity's Instantiate also copies such objects, a
			// ScriptableObject for example.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			Engine.BeginDefer();
			try
			{
				GameObject root = CloneTree(src, map, pairs);
				root.name = src.name + "(Clone)";
				root.transform.position = position;
				root.transform.rotation = rotation;
				foreach (var p in pairs)
				{
					foreach (FieldInfo f in Fields(p.Key.GetType())) f.SetValue(p.Value, Copy(f.GetValue(p.Key), map, 0));
					ApplyDefaults(p.Value);
				}
				foreach (var p in pairs) Engine.ComponentAdded(p.Value);
			}
			finally { Engine.EndDefer(); }
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.tag = src.tag;
			go.layer = src.layer;
			go.SetActiveSilently(src.activeSelf);
			go.transform.CopyLocal(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
			for (int i = 1; i < src.components.Count; i++)
			{
				Component sc = src.components[i];
				var c = (Component)Activator.CreateInstance(sc.GetType(), true); // field initializers run
				var b = c as Behaviour;
				if (b != null) b.isEnabled = ((Behaviour)sc).isEnabled;
				go.Attach(c);
				map[sc] = c;
				pairs.Add(new KeyValuePair<Component, Component>(sc, c));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cgo = CloneTree(child.go, map, pairs);
				cgo.transform.parentT = go.transform;
				go.transform.children.Add(cgo.transform);
			}
			return go;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			var o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
			var arr = v as Array;
			if (arr != null)
			{
				Array n = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) n.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (IsList(t))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map, depth + 1));
				return n;
			}
			if (depth >= MaxDepth) return t.IsValueType ? v : null;
			object copy = t.IsValueType ? v : New(t); // v is already a boxed copy of a struct
			foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
