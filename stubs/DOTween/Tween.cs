// Stand-in for the DOTween library's Tween, Tweener, Sequence and their settings (DG.Tweening), written from the game's calls; not DOTween's code.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal const float Eps = 0.0001f;
		internal float duration, position;
		internal bool active = true, started, completed;
		internal Sequence parent;
		internal UpdateType updateType;
		internal bool isIndependentUpdate;
		internal Ease ease = Ease.OutQuad;
		internal Action onStart, onUpdate, onComplete;

		public bool IsActive()
		{
			return active;
		}

		/// <summary>Stops the tween without OnComplete; with complete = true it first jumps to the end and runs OnComplete.</summary>
		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete && !completed)
			{
				GotoEnd();
				completed = true;
				Fire(onComplete);
			}
			Deactivate();
		}

		/// <summary>Jumps to the end and runs OnComplete; with withCallbacks a sequence also runs the inner callbacks not yet reached.</summary>
		public void Complete(bool withCallbacks)
		{
			if (withCallbacks) Goto(duration);
			else Kill(true);
		}

		internal void Deactivate()
		{
			if (!active) return;
			active = false;
			DOTween.Remove(this);
			OnDeactivate();
		}

		/// <summary>
		/// Moves to newPos on the tween's own timeline: start-up and OnStart the first time, then the
		/// values, OnUpdate and, on reaching the end, OnComplete (a root tween then dies).
		/// </summary>
		internal void Goto(float newPos)
		{
			if (!active || completed) return;
			if (!started)
			{
				started = true;
				if (!Startup()) { Deactivate(); return; }
				Fire(onStart);
				if (!active) return;
			}
			position = newPos >= duration - Eps ? duration : Math.Max(0f, newPos);
			if (!Apply()) { Deactivate(); return; }
			if (!active) return;
			Fire(onUpdate);
			if (!active || position < duration) return;
			completed = true;
			Fire(onComplete);
			if (parent == null) Deactivate();
		}

		internal abstract bool Startup();
		internal abstract bool Apply();
		internal abstract void GotoEnd();
		internal virtual void OnDeactivate() { }

		// An error in a callback is logged and the tweens go on.
		internal static void Fire(Action callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { UnityEngine.Debug.LogWarning("Tween callback threw; the other tweens go on: " + e); }
		}
	}

	public sealed class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly Func<Action<float>> setup;
		Action<float> setEased;

		/// <summary>setup runs at the first update: it reads the start value and returns what sets the eased progress (0 to 1).</summary>
		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
		{
			this.target = target;
			this.duration = Math.Max(0f, duration);
			this.setup = setup;
			DOTween.Add(this);
		}

		// A destroyed target (fake null) kills the tween silently, as DOTween's safe mode does.
		bool TargetGone { get { return !ReferenceEquals(target, null) && target == null; } }

		internal override bool Startup()
		{
			if (TargetGone) return false;
			try { setEased = setup(); return true; }
			catch (Exception e) { Warn(e); return false; }
		}

		internal override bool Apply()
		{
			if (TargetGone) return false;
			float t = duration <= 0f || position >= duration ? 1f : position / duration;
			try { setEased(t >= 1f ? 1f : DOTween.Evaluate(ease, t)); return true; }
			catch (Exception e) { Warn(e); return false; }
		}

		internal override void GotoEnd()
		{
			if (!started)
			{
				started = true;
				if (!Startup()) return;
			}
			position = duration;
			Apply();
		}

		static void Warn(Exception e)
		{
			UnityEngine.Debug.LogWarning("Tween stopped, its target is gone: " + e.Message);
		}
	}

	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float time;
			public Tween tween;
			public Action callback;
			public bool fired;
		}

		// Sorted by time; equal times keep insertion order.
		readonly List<Item> items = new List<Item>();

		internal Sequence()
		{
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.Remove(t);
			t.parent = this;
			AddItem(new Item { time = atPosition, tween = t });
			duration = Math.Max(duration, atPosition + t.duration);
			return this;
		}

		public Sequence InsertCallback(float atPosition, Action callback)
		{
			AddItem(new Item { time = atPosition, callback = callback });
			duration = Math.Max(duration, atPosition);
			return this;
		}

		public Sequence Append(Tween t)
		{
			return Insert(duration, t);
		}

		public Sequence AppendCallback(Action callback)
		{
			return InsertCallback(duration, callback);
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		void AddItem(Item item)
		{
			int i = items.Count;
			while (i > 0 && items[i - 1].time > item.time) i--;
			items.Insert(i, item);
		}

		internal override bool Startup()
		{
			return true;
		}

		// Nested tweens follow the sequence's clock from their insertion time; a callback fires once
		// when the position reaches its time.
		internal override bool Apply()
		{
			foreach (Item it in items.ToArray())
			{
				if (it.time > position + Eps) break;
				if (it.callback != null)
				{
					if (!it.fired) { it.fired = true; Fire(it.callback); }
				}
				else it.tween.Goto(position - it.time);
				if (!active) break;
			}
			return true;
		}

		// Kill(true): nested tweens jump to their ends (with their OnComplete); inner callbacks are skipped.
		internal override void GotoEnd()
		{
			position = duration;
			foreach (Item it in items.ToArray())
				if (it.tween != null && !it.tween.completed) it.tween.Kill(true);
		}

		internal override void OnDeactivate()
		{
			foreach (Item it in items)
				if (it.tween != null) it.tween.Deactivate();
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>Ignored for a tween nested in a sequence: it follows the sequence.</summary>
		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			t.updateType = updateType;
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnStart<T>(this T t, Action action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, Action action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, Action action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
