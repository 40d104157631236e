using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shows the platform's, store's, share's and gacha's messages on a notification line: a waiting
/// line, a message closed by a tap that then runs its callback, or a message that closes itself.
/// </summary>
public class UI_Notification : MonoBehaviour
{
	private const string waitingText = "Please wait...";

	public UI_NotifLine notifLine;
	public Button btnCloseNotif;
	public float popTime = 2f;

	private Action closeCallback;
	private Action closingCallback;
	private bool isClosing;
	private Sequence popSeq;

	void OnEnable()
	{
		FC_Event.onShowNotifE	+= ShowNotif;
		FC_Event.onUpdateNotifE	+= UpdateNotif;
		FC_Event.onPopNotifE	+= PopNotif;
	}

	void OnDisable()
	{
		FC_Event.onShowNotifE	-= ShowNotif;
		FC_Event.onUpdateNotifE	-= UpdateNotif;
		FC_Event.onPopNotifE	-= PopNotif;
	}

	void Start()
	{
		btnCloseNotif.onClick.AddListener(CloseNotif);
	}

	void ShowNotif(string msg)
	{
		ShowLine(msg == string.Empty ? waitingText : msg, null);
	}

	void UpdateNotif(Action callback, string msg)
	{
		ShowLine(msg, callback);
		btnCloseNotif.interactable = true;
	}

	void PopNotif(string msg)
	{
		ShowLine(msg, null);
		popSeq = DOTween.Sequence();
		popSeq.InsertCallback(popTime, CloseNotif);
	}

	/// <summary>
	/// A line already showing only takes the new message; a line still closing is closed at once,
	/// with its callback, so the new message shows.
	/// </summary>
	void ShowLine(string msg, Action callback)
	{
		if (popSeq != null && popSeq.IsActive())
		{
			popSeq.Kill();
		}
		if (isClosing)
		{
			notifLine.InstantHide();
			OnCloseComplete();
		}
		closeCallback = callback;
		btnCloseNotif.interactable = false;
		notifLine.ShowThis(msg);
		notifLine.mText.text = msg;
	}

	void CloseNotif()
	{
		btnCloseNotif.interactable = false;
		closingCallback = closeCallback;
		closeCallback = null;
		isClosing = true;
		notifLine.HideThis(OnCloseComplete);
	}

	void OnCloseComplete()
	{
		isClosing = false;
		Action callback = closingCallback;
		closingCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
