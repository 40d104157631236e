// Stand-in for the Unity engine's MonoBehaviour (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledState; // enabledState: OnEnable ran and OnDisable has not since

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null || m.GetParameters().Length > 0 || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("StartCoroutine: " + GetType().Name + " has no method " + methodName);
				return null;
			}
			return Begin((IEnumerator)m.Invoke(this, null), methodName);
		}
		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!go.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: " + name + " is inactive, so nothing was started");
				return null;
			}
			var c = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.Stop();
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		// The named method runs after t seconds of game time, even if this behaviour is disabled.
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.timeD + time)); }
	}
}
