/*
 * Slides two steering indicators in from off-screen to 10 units inside each edge on show. On hide
 * they slide back out to ±200 and are deactivated when the hide finishes.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Animator_GameSteeringInput : MonoBehaviour {
    public RectTransform indicatorLeft;
    public RectTransform indicatorRight;

	Sequence showingWindow;
	Sequence hidingWindow;

	public void ShowWindow()
	{
		// Each direction kills the other's running sequence, so a quick show after a hide does not
		// end with DisableAllObject turning the indicators off.
		if (hidingWindow != null && hidingWindow.IsActive())
			hidingWindow.Kill();
		showingWindow = DOTween.Sequence();
		EnableAllObject();
		showingWindow.Insert(0,indicatorLeft.DOAnchorPosX(10,0.3f));
		showingWindow.Insert(0, indicatorRight.DOAnchorPosX(-10, 0.3f));
	}

	public void HideWindow()
	{
		if (showingWindow != null && showingWindow.IsActive())
			showingWindow.Kill();
		hidingWindow = DOTween.Sequence();
		hidingWindow.Insert(0,indicatorLeft.DOAnchorPosX(-200,0.2f));
		hidingWindow.Insert(0, indicatorRight.DOAnchorPosX(200, 0.2f));
		hidingWindow.OnComplete(DisableAllObject);
	}

	void EnableAllObject()
	{
		bool act = true;
		indicatorLeft.gameObject.SetActive(act);
		indicatorRight.gameObject.SetActive(act);
	}

	void DisableAllObject()
	{
		bool act = false;
		indicatorLeft.gameObject.SetActive(act);
		indicatorRight.gameObject.SetActive(act);
	}
}
