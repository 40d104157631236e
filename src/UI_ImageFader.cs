/*
 * Fades a UI Image's alpha with a tween, activating it before fading in and deactivating it after
 * fading out. isWindowShowed is cleared only when the fade-out completes, so ShowThis calls during
 * a hide are ignored.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UI_ImageFader : MonoBehaviour
{
	public bool isWindowShowed = false;
	public Image imageToFade;
	public float hideAlpha = 0;
	public float showAlpha = 1;
	Tween fader_tween;
	public float animTime = .2f;
	public Ease animEase = Ease.OutBack;
	public void ShowThis ()
	{
		if (isWindowShowed)
			return;

		if (fader_tween != null && fader_tween.IsActive ()) {
			fader_tween.Kill (false);
		}
		imageToFade.gameObject.SetActive (true);
		isWindowShowed = true;
		fader_tween = imageToFade.DOFade (showAlpha, animTime).SetEase (animEase).SetUpdate (UpdateType.Fixed, true);
	}

	public void HideThis ()
	{
		if (!isWindowShowed)
			return;

		if (fader_tween != null && fader_tween.IsActive ()) {
			fader_tween.Kill (false);
		}
		// Fades from the current alpha and keeps the image active until the fade completes.
		fader_tween = imageToFade.DOFade (hideAlpha, animTime).SetEase (animEase).SetUpdate (UpdateType.Fixed, true).OnComplete (onHideComplete);

	}

	void onHideComplete ()
	{
		imageToFade.gameObject.SetActive (false);
		isWindowShowed = false;
	}

	public void InstantShow ()
	{
		imageToFade.gameObject.SetActive (true);

		// Color is a struct, so alpha is changed on a copy and assigned back, keeping the RGB
		// values.
		var tmp_color = imageToFade.color;
		tmp_color.a = showAlpha;
		imageToFade.color = tmp_color;
		isWindowShowed = true;
	}

	public void InstantHide ()
	{
		var tmp_color = imageToFade.color;
		tmp_color.a = hideAlpha;
		imageToFade.color = tmp_color;

		imageToFade.gameObject.SetActive (false);
		isWindowShowed = false;
	}
}
