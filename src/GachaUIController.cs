/*
 * Shows and hides the gacha screen panels in a timed order. All three methods share one sequence
 * and kill any running one first, so a show and a hide never overlap. Showing fades both
 * backgrounds in at once, then brings up the window and coin display 0.2 s later. Hiding removes
 * the window first and the backgrounds 0.25 s later. OnScratchComplete also hides the coin
 * display.
 */
using UnityEngine;
using DG.Tweening;

public class GachaUIController : MonoBehaviour 
{
	public UI_ImageFader fader_bg1;
	public UI_ImageFader fader_bg2;
	public UI_ScallerRect scaler_gachaWindow;

	private Sequence gachaUISeq;

	public void Show_GachaView()
	{
		if (gachaUISeq != null && gachaUISeq.IsActive())
		{
			// Killing drops any callbacks not yet run, so a hide started mid-show cancels the rest
			// of the show.
			gachaUISeq.Kill();
		}
		gachaUISeq = DOTween.Sequence();
		gachaUISeq.InsertCallback(0f, () => 
		                          {
			fader_bg1.ShowThis();
		});
		gachaUISeq.InsertCallback(0f, () => 
		                          {
			fader_bg2.ShowThis();
		});

		gachaUISeq.InsertCallback(0.2f, () => 
		                          {
			scaler_gachaWindow.ShowThis();
		});
		gachaUISeq.InsertCallback(0.2f, () => 
		                          {
			UI_Coin.Instance.ShowThis();
		});

	}
	
	public void Hide_GachaView()
	{
		if (gachaUISeq != null && gachaUISeq.IsActive())
		{
			gachaUISeq.Kill();
		}
		gachaUISeq = DOTween.Sequence();
		gachaUISeq.InsertCallback(0f, () => 
		                          {
			scaler_gachaWindow.HideThis();
		});

		gachaUISeq.InsertCallback(0.25f, () => 
		                          {
			fader_bg1.HideThis();
		});
		gachaUISeq.InsertCallback(0.25f, () => 
		                          {
			fader_bg2.HideThis();
		});
	}

//after scratch complete
	public void OnScratchComplete()
	{
		if (gachaUISeq != null && gachaUISeq.IsActive())
		{
			gachaUISeq.Kill();
		}
		gachaUISeq = DOTween.Sequence();
		gachaUISeq.InsertCallback(0f, () => 
		                          {
			scaler_gachaWindow.HideThis();
		});

		gachaUISeq.InsertCallback(0f, () => 
		                          {
			UI_Coin.Instance.HideThis();
		});

		gachaUISeq.InsertCallback(0.25f, () => 
		                          {
			fader_bg1.HideThis();
		});
		gachaUISeq.InsertCallback(0.25f, () => 
		                          {
			fader_bg2.HideThis();
		});
	}
}
