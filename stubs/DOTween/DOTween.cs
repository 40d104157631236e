// Stand-in for the DOTween library's DOTween class, enums and update driver (DG.Tweening), written from the game's calls; not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, InSine, OutQuad, OutQuart, OutExpo, InOutCirc, OutBack }

	public enum UpdateType { Normal, Fixed }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static TweenDriver driver;

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return new Tweener(null, duration, () =>
			{
				float start = getter();
				return e => setter(Lerp(start, endValue, e));
			});
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>Kills every tween without callbacks and forgets the driver (for tests starting fresh).</summary>
		internal static void Reset()
		{
			foreach (Tween t in tweens.ToArray())
				t.Deactivate();
			tweens.Clear();
			driver = null;
		}

		internal static void Add(Tween t)
		{
			tweens.Add(t);
			if (driver == null)
			{
				GameObject go = new GameObject("Tween driver");
				driver = go.AddComponent<TweenDriver>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
		}

		internal static void Remove(Tween t)
		{
			tweens.Remove(t);
		}

		// Tweens made during this step (by callbacks) wait for the next one.
		internal static void Step(TweenDriver from, UpdateType type, float dt, float unscaledDt)
		{
			if (!ReferenceEquals(from, driver)) return;
			foreach (Tween t in tweens.ToArray())
				if (t.active && t.parent == null && t.updateType == type)
					t.Goto(t.position + (t.isIndependentUpdate ? unscaledDt : dt));
		}

		// Exact end value at e = 1.
		internal static float Lerp(float start, float end, float e)
		{
			return e == 1f ? end : start + (end - start) * e;
		}

		internal static float Evaluate(Ease ease, float t)
		{
			const float overshoot = 1.70158f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutQuart: t -= 1; return 1f - t * t * t * t;
				case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.InOutCirc:
					t *= 2;
					if (t < 1) return -0.5f * ((float)Math.Sqrt(1 - t * t) - 1);
					t -= 2;
					return 0.5f * ((float)Math.Sqrt(1 - t * t) + 1);
				case Ease.OutBack: t -= 1; return t * t * ((overshoot + 1) * t + overshoot) + 1;
				default: return -t * (t - 2);
			}
		}
	}

	/// <summary>
	/// The hidden driver on "Tween driver": normal tweens advance in Update by Time.deltaTime (unscaled when
	/// independent), fixed ones in FixedUpdate by the fixed step (divided by timeScale when independent;
	/// nothing moves while timeScale is 0).
	/// </summary>
	internal sealed class TweenDriver : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(this, UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
		}

		void FixedUpdate()
		{
			if (Time.timeScale > 0f)
				DOTween.Step(this, UpdateType.Fixed, Time.deltaTime, Time.deltaTime / Time.timeScale);
		}
	}
}
