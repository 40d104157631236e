/*
 * Slides a rect between showPost and hidePost on its anchored position. It uses the same flag
 * pattern as UI_ScallerRect: the flag is set when a show starts and cleared when a hide completes.
 * Only the hide tweens use the fixed, timescale-independent update; the show uses the default
 * update. One HideThis overload stores a callback and runs it after deactivation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class UI_ScrollerRect : MonoBehaviour 
{
	private Tween scroll_tween;
	public float animTime = 0.2f;
	public Ease animEase = Ease.OutBack;
	public bool isWindowShowed;
	public RectTransform rect_to_scroll;
	public Vector2 showPost;
	public Vector2 hidePost;

	private Action thisCallback;
	
	public void ShowThis()
	{
		// Ignored while the flag is set, including during a hide still in progress.
		if (isWindowShowed) return;

		if (scroll_tween != null && scroll_tween.IsActive())
		{
			scroll_tween.Kill();
		}
		rect_to_scroll.gameObject.SetActive(true);
		// Slides from wherever the rect currently sits, so a show after InstantHide starts at
		// hidePost.
		scroll_tween = rect_to_scroll.DOAnchorPos(showPost, 
		                                          animTime)
			.SetEase(animEase);
		isWindowShowed = true;
	}
	public void HideThis()
	{
		if (!isWindowShowed) return;
		if (scroll_tween != null && scroll_tween.IsActive())
		{
			scroll_tween.Kill();
		}
		scroll_tween = rect_to_scroll.DOAnchorPos(hidePost, 
		                                          animTime)
			.SetEase(animEase)
				.SetUpdate (UpdateType.Fixed, true)			
					.OnComplete(onHideComplete);
	}
	/// <summary>
	/// When already hidden this returns without invoking the callback.
	/// </summary>
	public void HideThis(Action callback)
	{
		if (!isWindowShowed) return;
		if (scroll_tween != null && scroll_tween.IsActive())
		{
			scroll_tween.Kill();
		}

		// Stored after the kill, since killing a tween does not fire its OnComplete, so an earlier
		// pending callback is dropped.
		this.thisCallback = callback;
		scroll_tween = rect_to_scroll.DOAnchorPos(hidePost, 
		                                          animTime)
			.SetEase(animEase)
				.SetUpdate (UpdateType.Fixed, true)			
					.OnComplete(onHideCompleteWithCallback);
	}

	/// <summary>
	/// Deactivates and clears the flag before the callback, so the callback may call ShowThis.
	/// </summary>
	void onHideCompleteWithCallback()
	{
		rect_to_scroll.gameObject.SetActive(false);
		isWindowShowed = false;
		if (this.thisCallback != null)
		{
			this.thisCallback();
		}
	}

	void onHideComplete()
	{
		rect_to_scroll.gameObject.SetActive(false);
		isWindowShowed = false;
	}

	public void InstantShow()
	{
		rect_to_scroll.gameObject.SetActive(true);
		rect_to_scroll.anchoredPosition = showPost;
		isWindowShowed = true;
	}
	/// <summary>
	/// Position is set before deactivation, so the next ShowThis slides in from hidePost.
	/// </summary>
	public void InstantHide()
	{
		rect_to_scroll.anchoredPosition = hidePost;
		rect_to_scroll.gameObject.SetActive(false);
		isWindowShowed = false;
	}
}
