/*
 * Fades a CanvasGroup's alpha with a tween, activating its object before fading in and
 * deactivating it once a fade-out completes. isWindowShowed guards against repeated calls, and
 * each new fade kills the running one first. The instant methods set alpha and active state
 * directly.
 */
using UnityEngine;
using DG.Tweening;

public class UI_CanvasFader : MonoBehaviour
{
	public bool isWindowShowed = false;
	public CanvasGroup canvasToFade;
	public float hideAlpha = 0;
	public float showAlpha = 1;
	Tween fader_tween;
	public float animTime = .2f;
	public Ease animEase = Ease.OutBack;

	public void ShowThis ()
	{
		if (isWindowShowed)
			return;

		if (fader_tween != null && fader_tween.IsActive ())
		{
			fader_tween.Kill (false);
		}
		canvasToFade.gameObject.SetActive (true);
		isWindowShowed = true;
		// Fades from the current alpha, so a show that interrupts a hide continues from where the
		// hide stopped.
		fader_tween = canvasToFade.DOFade (showAlpha, animTime).SetEase (animEase).SetUpdate (UpdateType.Fixed, true);
	}

	public void HideThis()
    {
		if (!isWindowShowed)
			return;

        if (fader_tween != null && fader_tween.IsActive())
        {
            fader_tween.Kill(false);
        }
        // Cleared now, so a ShowThis during the fade stops it and shows the canvas again.
        isWindowShowed = false;
        fader_tween = canvasToFade.DOFade(hideAlpha, animTime).SetEase(animEase).SetUpdate(UpdateType.Fixed, true).OnComplete(onHideComplete);

	}

	/// <summary>
	/// Only a completed fade-out deactivates the object; a killed one leaves it active.
	/// </summary>
	void onHideComplete()
	{
		canvasToFade.gameObject.SetActive (false);
		isWindowShowed = false;
    }

	public void InstantShow ()
	{
		canvasToFade.gameObject.SetActive (true);
		canvasToFade.alpha = showAlpha;
		isWindowShowed = true;
	}

	public void InstantHide ()
	{
		canvasToFade.alpha = hideAlpha;
		canvasToFade.gameObject.SetActive (false);
		isWindowShowed = false;
	}
}
