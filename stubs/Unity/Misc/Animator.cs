// Stand-in for the Unity engine's Animator (UnityEngine), written from the game's calls; not Unity's code.
// Unity's Animator is a Behaviour; this one is a MonoBehaviour so that it can time its animation events
// with coroutines on game time. No controller or clips run: it keeps its triggers, and the host registers
// the animation events that the clips would fire (AddEvent).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : MonoBehaviour
	{
		[Serializable]
		private class ClipEvent
		{
			public string trigger;
			public float time;
			public string method;
		}

		// Serialized, so a clone of a prefab keeps the events of its clips.
		[SerializeField] private List<ClipEvent> clipEvents = new List<ClipEvent>();
		private readonly HashSet<string> triggers = new HashSet<string>();
		private readonly List<string> triggerLog = new List<string>();
		private int stateId;

		/// <summary>
		/// Host-facing (not Unity API): the clip that SetTrigger(trigger) starts sends `method` to this
		/// GameObject (SendMessage, as an animation event) `time` seconds of game time later. A null or
		/// empty trigger means the entry state, which starts each time the Animator is enabled (its
		/// object activated); register those before that happens.
		/// </summary>
		public void AddEvent(string trigger, float time, string method)
		{
			clipEvents.Add(new ClipEvent { trigger = trigger ?? "", time = time, method = method });
		}

		/// <summary>Host-facing (not Unity API): every trigger set so far, in order.</summary>
		public IReadOnlyList<string> TriggerLog { get { return triggerLog; } }

		/// <summary>
		/// A trigger with registered events starts its clip at once (the trigger is used up, and the
		/// events of the clip playing before are dropped); any other trigger stays set until ResetTrigger.
		/// On an inactive or disabled Animator it does nothing but warn.
		/// </summary>
		public void SetTrigger(string name)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Animator on " + this.name + " is inactive or disabled; trigger " + name + " does nothing");
				return;
			}
			triggerLog.Add(name);
			if (!StartState(name)) triggers.Add(name);
		}

		public void ResetTrigger(string name) { triggers.Remove(name); }

		private void OnEnable() { StartState(""); }

		// As Unity by default, a disabled Animator drops its state and parameters.
		private void OnDisable()
		{
			stateId++;
			triggers.Clear();
		}

		private bool StartState(string trigger)
		{
			bool any = false;
			foreach (ClipEvent e in clipEvents)
			{
				if (e.trigger != trigger) continue;
				if (!any) stateId++;
				any = true;
				StartCoroutine(FireLater(e.time, e.method, stateId));
			}
			return any;
		}

		private IEnumerator FireLater(float time, string method, int state)
		{
			yield return new WaitForSeconds(time);
			if (state == stateId) gameObject.SendMessage(method);
		}
	}
}
