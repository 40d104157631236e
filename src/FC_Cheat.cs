/*
 * Runs a debug cheat panel. Its visibility follows PlayerDebugMode.isCheatEnabled at Start and on
 * each debug-view event, and a text field mirrors car health events. Three buttons each play the
 * button sound, flash a message and then act: log the car position, add coins or end the game as
 * wasted.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class FC_Cheat : MonoBehaviour {

	public UI_ScallerRect CheatView;
	public Button[] CheatButtons;
	public Text txtCheatLog,txtDebugCarHealth;


	private bool isCheatShow = false;
	private Sequence seqDebugCheat;

	void OnEnable()
	{
		FC_Event.OnCarHealthChangeE += FC_Event_OnCarHealthChangeE;
		FC_Event.OnSetUpDebugViewE += FC_Event_OnSetUpDebugViewE;
	}

	void OnDisable()
	{
		FC_Event.OnCarHealthChangeE -= FC_Event_OnCarHealthChangeE;
		FC_Event.OnSetUpDebugViewE -= FC_Event_OnSetUpDebugViewE;
	}

	void FC_Event_OnSetUpDebugViewE ()
	{
		if (PlayerDebugMode.Instance.isCheatEnabled) {
			CheatView.ShowThis ();
		} else {
			CheatView.HideThis ();
		}
	}

	void FC_Event_OnCarHealthChangeE (int currentHP, int maxHP)
	{
		txtDebugCarHealth.text = "CarHealth : " + currentHP + " / " + maxHP;
	}

	void Start()
	{
		InitButtons ();
		FC_Event_OnSetUpDebugViewE ();
	}

	//init buttons control
	void InitButtons()
	{
		// Buttons are wired by array index, so CheatButtons needs at least three entries in this
		// order.
		CheatButtons [0].onClick.AddListener (OnGetCoordinate);
		CheatButtons [1].onClick.AddListener (OnGetCoins);
		CheatButtons [2].onClick.AddListener (OnInstantWasted);
	}

	void OnGetCoordinate()
	{
		FC_AudioController.Instance.OnButtonPress ();
		DebugCheatLog ("OnGetCoordinate " +
			FC_Controller.Instance.mTankController.transform.position);
	}

	void OnGetCoins()
	{
		FC_AudioController.Instance.OnButtonPress ();
		DebugCheatLog ("OnGetCoins");

		// AddMoney saves straight away, so cheated coins persist.
		PlayerProgress.Instance.AddMoney (100);
	}

	void OnInstantWasted()
	{
		FC_AudioController.Instance.OnButtonPress ();
		DebugCheatLog ("OnInstantWasted");

		FC_Event.StopGame (DEATH_TYPE.WASTED);
	}

	void DebugCheatLog(string msg)
	{
		// Killing the running sequence restarts the slide and the 2 s hide timer, so an older
		// callback can never hide a new message early.
		if (seqDebugCheat != null && seqDebugCheat.IsActive ()) {
			seqDebugCheat.Kill ();
		}

		txtCheatLog.text = msg;
		txtCheatLog.gameObject.SetActive (true);
		txtCheatLog.rectTransform.anchoredPosition = new Vector2 (0, -80f);
		seqDebugCheat = DOTween.Sequence ();
		// Each message starts 60 units lower, at y -80, and slides up to y -20 over half a second
		// before the callback at 2 s hides it.
		seqDebugCheat.Insert (0, txtCheatLog.rectTransform.DOAnchorPos (new Vector2 (0f, -20f), 0.5f, false));

		seqDebugCheat.InsertCallback (2f, () => {
			
			txtCheatLog.gameObject.SetActive (false);
		});

	}

	void OnRequest()
	{
		FC_AudioController.Instance.OnButtonPress ();
		DebugCheatLog ("OnRequest! , Come at me Bro!!! ");
	}
}
