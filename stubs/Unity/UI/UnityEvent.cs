// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events), written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// Listeners added at run time, called in the order they were added. A listener added during Invoke
	/// takes effect from the next Invoke; RemoveListener takes out every copy of the listener. An exception
	/// from a listener goes to the caller.
	/// </summary>
	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l == call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				if (call != null) call();
		}
	}
}
