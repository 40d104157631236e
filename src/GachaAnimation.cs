/*
 * Plays the voucher reveal for a gacha draw. PlayAnimation moves and enlarges the voucher to the
 * centre over one second while a backdrop fades in. It then shows the voucher's first two children
 * and, after a short wait, triggers the scratch animator. A tap at any point while canSkip is set
 * makes SkipAnim jump to the final state, punch the scale and run the stored callback.
 * Call_Callback is the non-skip way to finish. canSkip makes sure the punch happens at most once
 * per play.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

/// <summary>
/// Controlling the scratch animation
/// </summary>
public class GachaAnimation : MonoBehaviour
{
	private int frame = 0;
	private float time;


	public Animator scratchAnimator;
	public RectTransform rect_voucher;
	[SerializeField]
	private Image scracthImg;
	[SerializeField]
	private Image bg;

	private Sequence scratchAnim;

	private Action callback;
	private bool canSkip = false;

	private float size = 0.1f;
	private float duration = 0.5f;
	private float elastic = 0.5f;
	private int vibra = 5;



	/// <summary>
	/// Sets the hidden start state: backdrop fully transparent and not blocking clicks, voucher at
	/// half scale and off to (-400, -400).
	/// </summary>
	public void ResetView()
	{
		scracthImg.enabled = true;
		bg.raycastTarget = false;
		bg.color = new Color(1f, 1f, 1f, 0);
		rect_voucher.localScale = Vector3.one * 0.5f;
		rect_voucher.anchoredPosition = Vector2.one * -400f;
	}

	public void PlayAnimation(Vector2 pos, Action func)
	{
		callback = func;
		rect_voucher.anchoredPosition = pos;
		scratchAnim = DOTween.Sequence();

		// Backdrop starts catching raycasts, and skipping becomes possible from the first frame of
		// the move.
		bg.raycastTarget = true;
		canSkip = true;
		scratchAnim.Append((rect_voucher.DOAnchorPos(new Vector2(0, 0), 1)));
		// Both tweens start at time 0 and run alongside the one-second move, so the voucher grows
		// from 0.5 (from ResetView) to 1 while it travels.
		scratchAnim.Insert(0f, rect_voucher.DOScale(1, 1));
		scratchAnim.Insert(0f, bg.DOFade(0.9f, 0.25f).SetEase(Ease.Linear));
		scratchAnim.AppendCallback(() => 
		                           {
			rect_voucher.transform.GetChild(0).gameObject.SetActive(true);
			rect_voucher.transform.GetChild(1).gameObject.SetActive(true);
		});

		scratchAnim.AppendInterval(0.1f);
		scratchAnim.AppendCallback(ScratchPlay);

	}



	void ScratchPlay()
	{
		// resetState fires before doScratch so the animator restarts the scratch rather than
		// continuing a previous state.
		scratchAnimator.SetTrigger("resetState");
		scratchAnimator.SetTrigger("doScratch");
	}

	void Update()
	{
		// Any left click or tap tries to skip, and SkipAnim ignores it unless a play is in
		// progress.
		if (Input.GetMouseButtonDown(0))
		{
			SkipAnim();
		}
	}

	void SkipAnim()
	{
		if (!canSkip) return;

		// Killing the sequence stops the move and scale tweens and any pending callbacks, so the
		// end state must be set by hand below.
		scratchAnim.Kill();
		rect_voucher.transform.GetChild(0).gameObject.SetActive(true);
		rect_voucher.transform.GetChild(1).gameObject.SetActive(true);
		rect_voucher.transform.localScale = Vector2.one;
		rect_voucher.anchoredPosition = Vector2.zero;
		scracthImg.enabled = false;
		punch();
		callback();
		// Cleared last, so a later Call_Callback or tap neither punches again nor re-enters here.
		canSkip = false;
	}

	public void Call_Callback()
	{
		scracthImg.enabled = false;
		// The punch runs only if SkipAnim has not already run it, but the callback is invoked on
		// every call.
		if (canSkip)
		{
			punch();
		}
		canSkip = false;
		callback();
	}

	void punch()
	{
		// Replaces scratchAnim, so a later Kill in SkipAnim targets this punch. It punches the
		// scale by 0.1 on each axis for 0.5 s with 5 vibrations and elasticity 0.5.
		scratchAnim = DOTween.Sequence();
		scratchAnim.Insert(0f, rect_voucher.transform.DOPunchScale(Vector3.one * size, duration, vibra, elastic));
	}
}
