/*
 * Switches UI on game events: a start hides the main menu and shows the gameplay UI 0.2 seconds
 * later, and an end hides the gameplay UI and shows game over with the death type.
 */
using UnityEngine;
using DG.Tweening;
public class FC_GameController : MonoBehaviour {
	Sequence startingViewSeq;
	private void OnEnable () {
		FC_Event.OnGameStartedE += HandleOnGameStartedE;
		FC_Event.OnGameEndedE += HandleOnGameEndedE;
	}

	private void OnDisable () {
		FC_Event.OnGameStartedE -= HandleOnGameStartedE;
		FC_Event.OnGameEndedE -= HandleOnGameEndedE;
	}

	void HandleOnGameStartedE ()
	{
        // A repeated start kills the pending sequence so its two steps do not run twice.
        if (startingViewSeq != null && startingViewSeq.IsActive())
        {
			startingViewSeq.Kill(false); 
		}
		startingViewSeq = DOTween.Sequence();
        startingViewSeq.InsertCallback(0, delegate () {
			FC_Event.OnHandleUI_MainMenu_Hide();
		});
        startingViewSeq.InsertCallback(0.2f, delegate () {
			FC_Event.OnHandleUI_GamePlay_Show();
		});
	}

	void HandleOnGameEndedE (DEATH_TYPE death_type)
	{
		FC_Event.OnHandleUI_GamePlay_Hide();
		FC_Event.OnHandleUI_GameOver_Show(death_type);
	}


}
