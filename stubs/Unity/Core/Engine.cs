// The Unity engine stand-in's world and player loop (object lists, lifecycle messages, frames, scenes); not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly double at;
			internal Invocation(MonoBehaviour owner, string method, double at) { this.owner = owner; this.method = method; this.at = at; }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();        // creation order
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // creation order
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int activeScene = -1, pendingScene = -1;
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static int deferDepth;
		static double fixedAccumulator;

		// ---- messages, found by reflection (any access) and cached per type ----
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// An exception in one message is logged and does not stop the loop.
		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			// Send, Invoke and SendMessage all invoke through this, so a message method declared
			// as IEnumerator only returns its iterator here and its body never runs.
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Send(MonoBehaviour mb, string message, object[] args = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m != null && m.GetParameters().Length == (args == null ? 0 : args.Length)) Call(mb, m, args);
		}

		// ---- lifecycle ----
		// While a scene is built or a clone assembled, Awake/OnEnable wait until the build is done.
		internal static void BeginDefer() { deferDepth++; }
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			while (pending.Count > 0)
			{
				MonoBehaviour[] list = pending.ToArray();
				pending.Clear();
				foreach (MonoBehaviour mb in list) Wake(mb);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Add(mb);
			if (deferDepth > 0) pending.Add(mb);
			else Wake(mb);
		}

		// Awake once (on the first activation), then OnEnable if enabled; only while active in the hierarchy.
		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.go.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Cloner.ApplyDefaults(mb);
				Send(mb, "Awake");
			}
			if (mb.isEnabled && !mb.enabledState && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.enabledState = true;
				Send(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.enabledState) return;
			mb.enabledState = false;
			Send(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.isEnabled) Disable(mb);
			else if (deferDepth > 0) pending.Add(mb);
			else Wake(mb);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<MonoBehaviour> list = BehavioursIn(go.transform);
			if (now)
			{
				if (deferDepth > 0) pending.AddRange(list);
				else foreach (MonoBehaviour mb in list) Wake(mb);
			}
			else foreach (MonoBehaviour mb in list)
			{
				Disable(mb);
				StopCoroutines(mb);
			}
		}

		static List<MonoBehaviour> BehavioursIn(Transform root)
		{
			var list = new List<MonoBehaviour>();
			var stack = new Stack<Transform>();
			stack.Push(root);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				foreach (Component c in t.go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines) if (c.owner == mb) c.Stop();
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay)); }

		internal static void DestroyNow(Object obj, bool messages)
		{
			if ((object)obj == null || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				List<MonoBehaviour> list = BehavioursIn(go.transform);
				if (messages)
				{
					foreach (MonoBehaviour mb in list) Disable(mb);
					foreach (MonoBehaviour mb in list) if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				}
				Transform p = go.transform.parentT;
				if ((object)p != null) p.children.Remove(go.transform);
				go.transform.parentT = null;
				MarkDestroyed(go.transform);
				return;
			}
			var comp = obj as Component;
			if (comp == null) { obj.destroyed = true; return; }
			// A Transform is skipped silently here, while Unity logs an error that a Transform
			// cannot be destroyed apart from its GameObject.
			if (comp is Transform) return; // a Transform goes only with its GameObject
			var b = comp as MonoBehaviour;
			if (b != null && messages)
			{
				Disable(b);
				if (b.awoken) Send(b, "OnDestroy");
			}
			// No [RequireComponent] check is made, so a component that another component on this
			// object requires is still removed, whereas Unity refuses with an error.
			comp.go.components.Remove(comp);
			Forget(comp);
		}

		static void MarkDestroyed(Transform t)
		{
			foreach (Transform child in t.children) MarkDestroyed(child);
			t.go.destroyed = true;
			objects.Remove(t.go);
			foreach (Component c in t.go.components) Forget(c);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			behaviours.Remove(mb);
			StopCoroutines(mb);
			invokes.RemoveAll(i => i.owner == mb);
		}

		// ---- scenes ----
		// Destroys every object not kept with DontDestroyOnLoad, then builds the scene with Awake deferred.
		internal static void LoadSceneNow(int index)
		{
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.transform.parentT == null && !go.dontDestroy && !go.isAsset) DestroyNow(go, true);
			activeScene = index;
			BeginDefer();
			try { scenes[index].Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDefer(); }
		}

		// ---- the frame ----
		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabledState && mb.started && mb.go.activeInHierarchy; }

		internal static void Step()
		{
			Time.Advance();
			Input.NextFrame();

			// Start, once, before a behaviour's first FixedUpdate/Update (a few passes, for ones created by a Start)
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && !mb.destroyed && mb.enabledState && mb.go.activeInHierarchy)
					{
						mb.started = any = true;
						// A Start declared as IEnumerator is only invoked, so none of its body
						// runs, whereas Unity runs such a Start as a coroutine.
						Send(mb, "Start");
					}
				if (!any) break;
			}

			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours.ToArray()) if (Running(mb)) Send(mb, "FixedUpdate");
				Physics.Internal_FixedStep(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			foreach (MonoBehaviour mb in behaviours.ToArray()) if (Running(mb)) Send(mb, "Update");

			foreach (Coroutine c in coroutines.ToArray()) if (c.ReadyInFrame) c.Step();

			foreach (Invocation inv in invokes.ToArray())
			{
				if (!Time.Reached(inv.at) || inv.owner.destroyed) continue;
				invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
				if (m == null) Debug.LogError("Invoke: " + inv.owner.GetType().Name + " has no method " + inv.method);
				else Call(inv.owner, m, null);
			}

			foreach (MonoBehaviour mb in behaviours.ToArray()) if (Running(mb)) Send(mb, "LateUpdate");

			// end of frame: WaitForEndOfFrame resumes, Destroy acts, a requested scene loads
			foreach (Coroutine c in coroutines.ToArray()) if (c.ReadyAtEndOfFrame) c.Step();
			coroutines.RemoveAll(c => c.done);
			for (int pass = 0; pass < 10; pass++)
			{
				var due = destroyQueue.FindAll(e => Time.Reached(e.Value));
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(e => Time.Reached(e.Value));
				foreach (var e in due) DestroyNow(e.Key, true);
			}
			if (pendingScene >= 0) LoadSceneNow(pendingScene);
		}

		// Application messages go to the behaviours of active objects.
		internal static void Broadcast(string message, object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Send(mb, message, args);
		}

		internal static void Reset()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy) Send(mb, "OnDisable");
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			scenes.Clear();
			pending.Clear();
			destroyQueue.Clear();
			activeScene = pendingScene = -1;
			deferDepth = 0;
			fixedAccumulator = 0;
		}
	}
}
