// Stand-in for the DOTween library's shortcut extensions on Unity types (DG.Tweening), written from the game's calls; not DOTween's code.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>Each shortcut reads its start value at the tween's first update, as DOTween does.</summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			// The target passed here serves only the Tweener's destroyed-target check. DOTween
			// also records it as the tween's target so that DOTween.Kill(target) can find the
			// tween, but this stub's DOTween has no such call.
			return new Tweener(target, duration, () =>
			{
				Vector3 start = target.localScale;
				return e => target.localScale = e == 1f ? endValue : start + (endValue - start) * e;
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.localScale.y;
				return e => { Vector3 s = target.localScale; s.y = DOTween.Lerp(start, endValue, e); target.localScale = s; };
			});
		}

		/// <summary>
		/// Shakes the scale away from its start and back: max(2, vibrato * duration) segments, the first to
		/// start + punch, then alternately back past the start (scaled by elasticity) and forward with a
		/// shrinking size, the last back to the start; later segments last longer.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			elasticity = Mathf.Clamp01(elasticity);
			float[] ends = new float[n];
			Vector3[] tos = new Vector3[n];
			float sum = 0f, full = punch.magnitude, size = full, decay = full / n;
			for (int i = 0; i < n; i++) { sum += (i + 1f) / n; ends[i] = sum; }
			for (int i = 0; i < n; i++)
			{
				ends[i] /= sum;
				if (i == n - 1) tos[i] = Vector3.zero;
				else if (i == 0) tos[i] = punch;
				else tos[i] = (i % 2 == 1 ? -1f : 1f) * Clamp(punch, i % 2 == 1 ? size * elasticity : size);
				size -= decay;
			}
			Tweener tween = new Tweener(target, duration, () =>
			{
				Vector3 start = target.localScale;
				return t =>
				{
					int k = 0;
					while (k < n - 1 && t > ends[k]) k++;
					float from = k == 0 ? 0f : ends[k - 1];
					float local = ends[k] > from ? Mathf.Clamp01((t - from) / (ends[k] - from)) : 1f;
					Vector3 a = k == 0 ? Vector3.zero : tos[k - 1];
					target.localScale = start + a + (tos[k] - a) * DOTween.Evaluate(Ease.OutQuad, local);
				};
			});
			return tween.SetEase(Ease.Linear);
		}

		static Vector3 Clamp(Vector3 v, float max)
		{
			float m = v.magnitude;
			return m > max && m > 0f ? v * (Math.Max(0f, max) / m) : v;
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				Vector2 start = target.anchoredPosition;
				return e =>
				{
					Vector2 v = e == 1f ? endValue : start + (endValue - start) * e;
					target.anchoredPosition = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
				};
			});
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.anchoredPosition.x;
				return e => target.anchoredPosition = new Vector2(DOTween.Lerp(start, endValue, e), target.anchoredPosition.y);
			});
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.anchoredPosition.y;
				return e => target.anchoredPosition = new Vector2(target.anchoredPosition.x, DOTween.Lerp(start, endValue, e));
			});
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.color.a;
				return e => { Color c = target.color; c.a = DOTween.Lerp(start, endValue, e); target.color = c; };
			});
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.alpha;
				return e => target.alpha = DOTween.Lerp(start, endValue, e);
			});
		}
	}
}
