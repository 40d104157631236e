using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter: slides in and out, and always shows the current money.
/// </summary>
public class UI_Coin : MonoBehaviour
{
	public static UI_Coin Instance;

	public UI_ScrollerRect scrollCoin;
	public Text txtCoin;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		txtCoin.text = PlayerProgress.Instance.GetCurrentMoney.ToString();
	}

	public void ShowThis()
	{
		scrollCoin.ShowThis();
	}

	public void HideThis()
	{
		scrollCoin.HideThis();
	}
}
