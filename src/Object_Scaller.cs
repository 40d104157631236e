/*
 * Shows and hides a transform by tweening its scale, activating it before it grows and
 * deactivating it once shrinking completes. isWindowShowed guards against repeated ShowThis or
 * HideThis calls, and any running tween is killed before a new one starts. The instant variants
 * set scale and active state without a tween.
 */
using UnityEngine;
using DG.Tweening;

public class Object_Scaller: MonoBehaviour
{
	Tween scale_tween;
	public bool isWindowShowed = false;
	public Transform objectToScale;
	public float hideScale = 0f;
	public float showScale = 1;
	public float animTime = .2f;
	public Ease animEase = Ease.OutBack;

	public void ShowThis ()
	{
		if (isWindowShowed)
			return;

		if (scale_tween != null && scale_tween.IsActive ())
		{
			scale_tween.Kill (false);
		}
		objectToScale.gameObject.SetActive (true);

		// SetUpdate with Fixed and true runs the tween in the fixed update, independent of
		// Time.timeScale.
		scale_tween = objectToScale.DOScale (showScale, animTime).SetEase (animEase).SetUpdate (UpdateType.Fixed, true);
		isWindowShowed = true;
	}

	public void HideThis()
    {
		if (!isWindowShowed)
			return;

        if (scale_tween != null && scale_tween.IsActive())
        {
            scale_tween.Kill(false);
        }
		// Cleared now, so a ShowThis during the scaling stops it and shows the object again.
		isWindowShowed = false;
		scale_tween = objectToScale.DOScale (hideScale, animTime).SetEase (animEase).SetUpdate (UpdateType.Fixed, true).OnComplete (onHideComplete);

    }

	/// <summary>
	/// Runs only when the hide tween completes; a ShowThis that kills it skips this, so the object
	/// stays active.
	/// </summary>
	void onHideComplete()
	{
		objectToScale.gameObject.SetActive (false);
		isWindowShowed = false;
    }

	public void InstantShow ()
	{
		objectToScale.gameObject.SetActive (true);
		objectToScale.localScale = new Vector3 (showScale, showScale, showScale);
		isWindowShowed = true;
	}

	public void InstantHide ()
	{
		objectToScale.localScale = new Vector3 (hideScale, hideScale, hideScale);
		objectToScale.gameObject.SetActive (false);
		isWindowShowed = false;
	}
}
