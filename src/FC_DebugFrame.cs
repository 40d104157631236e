/*
 * Shows or hides the FrameDebugger object to match PlayerDebugMode.isDebugFrameRate, checked once
 * at Start and again on every debug-view event while enabled.
 */
using UnityEngine;

public class FC_DebugFrame : MonoBehaviour {

	public GameObject FrameDebugger;

	private void OnEnable()
	{
		FC_Event.OnSetUpDebugViewE += FC_Event_OnSetUpDebugViewE;
	}

	private void OnDisable()
	{
		FC_Event.OnSetUpDebugViewE -= FC_Event_OnSetUpDebugViewE;
	}

	void Start()
	{
		FC_Event_OnSetUpDebugViewE ();
	}

	void FC_Event_OnSetUpDebugViewE ()
	{
		if (PlayerDebugMode.Instance.isDebugFrameRate) {
			FrameDebugger.SetActive (true);
		} else {
			FrameDebugger.SetActive (false);
		}
	}

}
