using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last analytics event sent. Instance is set only while analytics debugging is on, so
/// FC_AnalyticController writes here only then.
/// </summary>
public class UI_AnalyticDebugWindow : MonoBehaviour
{
	public static UI_AnalyticDebugWindow Instance;

	public GameObject debugWindow;
	public Text txtAnalytic;

	private void OnEnable()
	{
		FC_Event.OnSetUpDebugViewE += FC_Event_OnSetUpDebugViewE;
	}

	private void OnDisable()
	{
		FC_Event.OnSetUpDebugViewE -= FC_Event_OnSetUpDebugViewE;
	}

	void Awake()
	{
		FC_Event_OnSetUpDebugViewE();
	}

	void FC_Event_OnSetUpDebugViewE()
	{
		Instance = PlayerDebugMode.Instance.isDebugAnalytic ? this : null;
		debugWindow.SetActive(PlayerDebugMode.Instance.isDebugAnalytic);
	}

	public void DebugAnalytic(string msg)
	{
		txtAnalytic.text = msg;
	}
}
