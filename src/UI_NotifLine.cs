/*
 * Animates a notification line. The line grows on Y, and the text slides horizontally alongside
 * it. isWindowShowed guards repeat calls. HideThis keeps a callback that runs when the hide tween
 * ends, or at once if the line is already hidden. The Instant methods set the end states with no
 * tween and leave the stored callback alone.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class UI_NotifLine : MonoBehaviour
{
	private Sequence animSequence;
	public float animTime = 0.3f;
	public Ease animEase = Ease.OutBack;
	public bool isWindowShowed;
	public RectTransform mLine;
	public Text mText;
	public Vector3 textShowPost;
	public Vector3 textHidePost;

	private Action hideCompleteCallback;

	public void ShowThis(string msg = "", float delayTime = 0f)
	{
		// While shown, a second call is ignored, so its message is not displayed.
		if (isWindowShowed) return;
		if (animSequence != null && animSequence.IsActive())
		{
			animSequence.Kill();
		}		
		mText.text = msg;
		mLine.gameObject.SetActive(true);
		mText.gameObject.SetActive(true);
		animSequence = DOTween.Sequence();
		// delayTime delays both tweens together.
		animSequence.Insert(delayTime, mLine.DOScaleY(1f, animTime));
		animSequence.Insert(delayTime, mText.rectTransform.DOAnchorPosX(0f, animTime));
		
		// The flag is set when the show starts, not when it ends, so HideThis during the show
		// kills it and reverses from the current scale.
		isWindowShowed = true;
	}
	public void HideThis(Action callback = null)
	{
		// Overwritten on every call, so a second HideThis during a hide replaces the first
		// callback, which then never runs.
		this.hideCompleteCallback = callback;

		// A line already hidden calls back at once.
		if (!isWindowShowed)
		{
			if (callback != null) callback();
			return;
		}

		if (animSequence != null && animSequence.IsActive())
		{
			animSequence.Kill();
		}		
		animSequence = DOTween.Sequence();
		animSequence.Insert(0f, mLine.DOScaleY(0f, animTime));
		animSequence.Insert(0f, mText.rectTransform.DOAnchorPosX(-textHidePost.x, animTime));
		
		animSequence.OnComplete(OnHideComplete);
		
	}


	/// <summary>
	/// Deactivates both objects and parks the text at textHidePost, so the next show starts its
	/// slide from there.
	/// </summary>
	void OnHideComplete()
	{
		mLine.gameObject.SetActive(false);
		mText.gameObject.SetActive(false);
		isWindowShowed = false;
		mText.rectTransform.anchoredPosition = textHidePost;

		if(this.hideCompleteCallback != null)
		{
			this.hideCompleteCallback();
		}
	}

	public void InstantShow()
	{
		mLine.gameObject.SetActive(true);
		mText.gameObject.SetActive(true);
		mLine.localScale = Vector3.one;
		mText.rectTransform.anchoredPosition = textShowPost;
		isWindowShowed = true;
	}
	public void InstantHide()
	{
		// Only Y is zeroed, matching the scale the hide tween ends on.
		mLine.localScale = new Vector3(1f, 0f, 1f);
		mText.rectTransform.anchoredPosition = textHidePost;
		mLine.gameObject.SetActive(false);
		mText.gameObject.SetActive(false);
		isWindowShowed = false;
	}
}
