using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last analytics event sent; the window shows only while analytics debugging is on.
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
		Instance = this;
		FC_Event_OnSetUpDebugViewE();
	}

	void FC_Event_OnSetUpDebugViewE()
	{
		debugWindow.SetActive(PlayerDebugMode.Instance.isDebugAnalytic);
	}

	public void DebugAnalytic(string msg)
	{
		txtAnalytic.text = msg;
	}
}
