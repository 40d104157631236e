/*
 * Shows and hides a CanvasGroup by running a scale tween and an alpha tween side by side in one
 * DOTween Sequence. Unlike the single-tween faders, isWindowShowed stays true through the whole
 * hide and is cleared only in onHideComplete, so ShowThis calls during a hide are ignored.
 * ShowThis takes an optional callback that runs when the show sequence completes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class UI_FadeAndScalle : MonoBehaviour
{
	public bool isWindowShowed = false;
	public CanvasGroup canvasToFade;
	public float hideScale = 0;
	public float hideAlpha = 0;
	public float showScale = 1;
	public float showAlpha = 1;
	Sequence fadeScale_Seq;
	public float animTime = .2f;
	public Ease animEase = Ease.OutBack;
	public void ShowThis (Action callback = null)
	{
		if (isWindowShowed)
			return;
		
		if (fadeScale_Seq != null && fadeScale_Seq.IsActive ()) {
			fadeScale_Seq.Kill (false);
		}
		canvasToFade.gameObject.SetActive (true);
		fadeScale_Seq = DOTween.Sequence ();
        // Both tweens are inserted at time 0, so they run in parallel and the sequence lasts
        // animTime.
        fadeScale_Seq.Insert(0,canvasToFade.transform.DOScale(showScale, animTime).SetEase(animEase).SetUpdate(UpdateType.Fixed, true));
        fadeScale_Seq.Insert(0,canvasToFade.DOFade(showAlpha, animTime).SetEase(animEase).SetUpdate(UpdateType.Fixed, true));
		// If HideThis kills this sequence before it finishes, the callback never runs.
		if(callback != null)
			fadeScale_Seq.OnComplete (() => {
				callback();
			});
		isWindowShowed = true;
	}

	public void HideThis ()
	{
		if (!isWindowShowed)
			return;
		
		if (fadeScale_Seq != null && fadeScale_Seq.IsActive ()) {
			fadeScale_Seq.Kill (false);
		}
		fadeScale_Seq = DOTween.Sequence ();
        fadeScale_Seq.Insert(0, canvasToFade.transform.DOScale(hideScale, animTime).SetEase(animEase).SetUpdate(UpdateType.Fixed, true));
        fadeScale_Seq.Insert(0, canvasToFade.DOFade(hideAlpha, animTime).SetEase(animEase).SetUpdate(UpdateType.Fixed, true));
		// Deactivation and clearing isWindowShowed wait until both tweens have finished.
		fadeScale_Seq.OnComplete (onHideComplete);
	}

	void onHideComplete ()
	{
		canvasToFade.gameObject.SetActive (false);
		isWindowShowed = false;
	}

	public void InstantShow ()
	{
		canvasToFade.gameObject.SetActive (true);
		canvasToFade.transform.localScale = new Vector3 (showScale, showScale, showScale);
		canvasToFade.alpha = showAlpha;
		isWindowShowed = true;
	}

	public void InstantHide ()
	{
		canvasToFade.transform.localScale = new Vector3 (hideScale, hideScale, hideScale);
		canvasToFade.alpha = hideAlpha;
		canvasToFade.gameObject.SetActive (false);
		isWindowShowed = false;
	}
}
