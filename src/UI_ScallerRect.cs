/*
 * Scales a rect between hideScale and showScale with a tween. The show flag is set as soon as a
 * show starts, and cleared only when the hide tween completes, together with deactivating the
 * object. Both tweens run on fixed update and ignore Time.timeScale. The Instant methods apply the
 * end state at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UI_ScallerRect : MonoBehaviour
{
	private Tween scale_tween;
	public float animTime = 0.2f;
	public Ease animEase = Ease.OutBack;
	public bool isWindowShowed;
	public RectTransform rect_to_scroll;
	public float hideScale;
	public float showScale = 1f;

	public void ShowThis()
	{
		// Returns while the flag is set, which includes the time a hide is still running.
		if (isWindowShowed) return;

		if (scale_tween != null && scale_tween.IsActive())
		{
			scale_tween.Kill();
		}
		// The object is activated before scaling so the tween is visible.
		rect_to_scroll.gameObject.SetActive(true);
		scale_tween = rect_to_scroll.DOScale(showScale, animTime)
			.SetEase(animEase)
				.SetUpdate (UpdateType.Fixed, true);
		isWindowShowed = true;
	}
	public void HideThis()
	{
		// A hide started while the show tween runs kills the show and scales down from the current
		// scale.
		if (!isWindowShowed) return;
		if (scale_tween != null && scale_tween.IsActive())
		{
			scale_tween.Kill();
		}
		scale_tween = rect_to_scroll.DOScale(hideScale, animTime)
			.SetEase(animEase)
				.SetUpdate (UpdateType.Fixed, true)			
					.OnComplete(onHideComplete);
	}

	/// <summary>
	/// Runs only when the hide tween completes; a Kill skips it, and the object stays active.
	/// </summary>
	void onHideComplete()
	{
		rect_to_scroll.gameObject.SetActive(false);
		isWindowShowed = false;
	}

	public void InstantShow()
	{
		rect_to_scroll.gameObject.SetActive(true);
		rect_to_scroll.transform.localScale = new Vector3(showScale, showScale, showScale);
		isWindowShowed = true;
	}
	public void InstantHide()
	{
		rect_to_scroll.transform.localScale = new Vector3(hideScale, hideScale, hideScale);
		rect_to_scroll.gameObject.SetActive(false);
		isWindowShowed = false;
	}
}
