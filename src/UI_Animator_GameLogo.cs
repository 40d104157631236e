/*
 * Slides the game logo in and out horizontally in response to FC_Event show and hide events, and
 * subscribes to them only while the component is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Animator_GameLogo : MonoBehaviour {

	public RectTransform imgLogo;

	Tween showingLine;
	Tween hideLine;

	public float animTime;

	void OnEnable()
	{
		FC_Event.OnHandleUI_GameLogo_ShowE += ShowWindow;
		FC_Event.OnHandleUI_GameLogo_HideE += HideWindow;
	}

	void OnDisable()
	{
		FC_Event.OnHandleUI_GameLogo_ShowE -= ShowWindow;
		FC_Event.OnHandleUI_GameLogo_HideE -= HideWindow;
	}

	public void ShowWindow()
	{
		if (hideLine != null && hideLine.IsActive())
			hideLine.Kill();
		imgLogo.gameObject.SetActive(true);
		showingLine = imgLogo.DOAnchorPosX(0, animTime);
	}

	public void HideWindow()
	{
		if (showingLine != null && showingLine.IsActive())
			showingLine.Kill();
		hideLine = imgLogo.DOAnchorPosX(1000, animTime);
		hideLine.OnComplete(ResetPost);
	}

	void ResetPost()
	{
		// Parks the logo at x = -1000 after it has left at x = 1000, so the next ShowWindow slides
		// it in from the left.
		imgLogo.anchoredPosition = new Vector2(-1000, -60);
		imgLogo.gameObject.SetActive(false);
	}
}
