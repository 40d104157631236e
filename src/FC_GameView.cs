/*
 * Switches between the main game, garage and gacha roots when a view-change event arrives. After a
 * one-second wait all three are hidden and only the target is shown; then follow-up events fire on
 * a timed schedule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FC_GameView : MonoBehaviour {
    public GameObject MainGame;
    public GameObject Garage;
    public GameObject Gacha;

	void OnEnable() {
        FC_Event.OnChangeViewE += ChangingView;
	}

	void OnDisable() {
		FC_Event.OnChangeViewE -= ChangingView;
	}
	
    void ChangingView (string viewName)
    {
        // Earlier coroutines are not stopped, so two changes less than a second apart both run and
        // the one started later decides the final state.
        StartCoroutine(ChangeScene(viewName));
    }

	IEnumerator ChangeScene (string target) {
		yield return new WaitForSeconds (1);
        MainGame.SetActive(false);
        Garage.SetActive(false);
        Gacha.SetActive(false);

		// An unknown target leaves all three roots hidden. Garage and gacha hide the transition
		// one second after showing, then turn the back key on half a second later.
		switch (target) {
			case Views.VIEW_MAIN_GAME:
				MainGame.SetActive(true);
				yield return new WaitForSeconds (1f);
				FC_Event.ResetGame();
            break;
			case Views.VIEW_GARAGE:
				Garage.SetActive(true);
				yield return new WaitForSeconds (1);
				FC_Event.OnHandleUI_ScreenTransition_Hide();
				yield return new WaitForSeconds (0.5f);
				FC_Event.OnToogleBackKey (true);
            break;
			case Views.VIEW_GACHA:
				Gacha.SetActive(true);
				yield return new WaitForSeconds (1);
				FC_Event.OnHandleUI_ScreenTransition_Hide();
				yield return new WaitForSeconds (0.5f);
				FC_Event.OnToogleBackKey (true);
            break;
		}
	}
}
