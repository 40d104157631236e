/*
 * Drives a voucher scratch effect. AnimateVoucherToTop moves and enlarges the voucher and then
 * fires the scratch animation. OnGachaScratchComplete shrinks the voucher away, hides it and
 * invokes the callback stored earlier.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GachaVoucher_Animator : MonoBehaviour {

	public RectTransform VoucherRect;
	public Animator scratchAnimator;
	DG.Tweening.Sequence scratchVoucherSeq;
	Action thisCallback;

	public void ResetVoucher()
	{
		VoucherRect.localScale = Vector3.one;
	}

	public void AnimateVoucherToTop(Action callback)
	{
		thisCallback = callback;
		scratchAnimator.SetTrigger("resetState");
		// Killing a running sequence first keeps two sequences from fighting over the same
		// RectTransform when calls overlap.
		if (scratchVoucherSeq != null && scratchVoucherSeq.IsActive())
			scratchVoucherSeq.Kill();
		scratchVoucherSeq = DOTween.Sequence();
		scratchVoucherSeq.Insert(0, VoucherRect.DOAnchorPos(new Vector2(360, 250), 0.3f));
		scratchVoucherSeq.Insert(0, VoucherRect.DOScale(1.5f, 0.3f));
		scratchVoucherSeq.InsertCallback(0.3f, ScratchPlay);
	}

	private void ScratchPlay()
	{
		scratchAnimator.SetTrigger("doScratch");
	}

	public void OnGachaScratchComplete()
	{
		if (scratchVoucherSeq != null && scratchVoucherSeq.IsActive())
			scratchVoucherSeq.Kill();
		scratchVoucherSeq = DOTween.Sequence();
		// The shrink starts after a 0.4 s delay and takes 0.25 s to reach scale 0, so the voucher
		// stays in view briefly; ResetVoucher restores scale 1.
		scratchVoucherSeq.Insert(0.4f, VoucherRect.DOScale(0f, 0.25f));
		scratchVoucherSeq.OnComplete(OnScratchSeqComplete);
	}

	private void OnScratchSeqComplete()
	{
		VoucherRect.gameObject.SetActive(false);
		if (thisCallback != null)
			thisCallback();
	}
}
