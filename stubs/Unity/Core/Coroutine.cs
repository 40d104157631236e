// Stand-in for the Unity engine's coroutines and yield instructions (UnityEngine), written from the game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Yielded like a nested routine: waits while keepWaiting is true, checked once a frame.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { Frame, Seconds, EndOfFrame, Routine }

		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal bool done;
		readonly List<IEnumerator> stack = new List<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		Wait wait;
		double resumeAt;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Add(routine);
		}

		// In the frame's coroutine step: after yield null or a WaitForSeconds that has run out (never in the frame it yielded).
		internal bool ReadyInFrame { get { return !done && Time.frameCount > yieldFrame && (wait == Wait.Frame || (wait == Wait.Seconds && Time.Reached(resumeAt))); } }
		internal bool ReadyAtEndOfFrame { get { return !done && wait == Wait.EndOfFrame; } }

		// Runs the routine up to its next yield; a nested routine runs on top of it until it ends.
		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack[stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (done) return;
				if (!more)
				{
					stack.RemoveAt(stack.Count - 1);
					if (stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				yieldFrame = Time.frameCount;
				var other = y as Coroutine;
				if (other != null)
				{
					if (other.done) continue;
					wait = Wait.Routine;
					other.waiters.Add(this);
					return;
				}
				var nested = y as IEnumerator;
				if (nested != null) { stack.Add(nested); continue; }
				var seconds = y as WaitForSeconds;
				if (seconds != null) { wait = Wait.Seconds; resumeAt = Time.timeD + seconds.seconds; return; }
				wait = y is WaitForEndOfFrame ? Wait.EndOfFrame : Wait.Frame;
				return;
			}
		}

		internal void Stop() { done = true; }

		void Finish()
		{
			done = true;
			foreach (Coroutine w in waiters) if (!w.done) w.Step();
			waiters.Clear();
		}
	}
}
