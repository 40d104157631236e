/*
 * Runs the gacha draw screen. A voucher press checks coins and calls GetGachaCar, which takes the
 * price, rolls a weighted rarity and picks a random eligible car of it. The pressed voucher then
 * animates, and its completion shows the truck world. OnTruckArrived, reached through
 * GachaTruckArrived, equips and unlocks the car, opens the truck and later shows the result UI and
 * confetti. isCanPressVoucher blocks presses and leaving while a draw runs. Delayed steps share
 * the single sequence waitTruckThenShowUI, which most callers kill or complete before replacing.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class GachaController : MonoBehaviour
{
	public GameObject gachaWorld;
	public GameObject ui_afterTruck;
	public GameObject pfx_confetti;
	public Animator truckBoxAnimator;
	public GameObject gachaUI_blocker;

	public FC_PlayerCarMeshCreator gachaResultCar;
	public HorizontalLayoutGroup h_group;

	public GachaUIController gachaUI_Animator;

	public Button btnExitGacha;
	public Button btnDoGachaAgain;
	public Button btnShare;

	public Button btnPlayUseNewCar;

	/// <summary>
	/// These three arrays are indexed in parallel by voucher index; InitButtons wires indexes 0 to
	/// 4, so each needs at least five entries.
	/// </summary>
	public Button[] VoucherList;
	public GachaVoucher_Animator[] VoucherAnimatorList;
	public Text[] VoucherText;

	private Sequence waitTruckThenShowUI;

	/// <summary>
	/// These are weights, not percentages. totalChance is their sum, so 50/30/20 gives 100.
	/// </summary>
	private float casualChance = 50f;
	private float uniqueChance = 30f;
	private float eliteChance = 20f;

	/// <summary>
	/// Filled in Start as the sum of the three weights, and used as the upper bound of the rarity
	/// roll.
	/// </summary>
	private float totalChance;

	/// <summary>
	/// Cleared when a draw starts or a scene change begins, and set again on InitAllVoucher and
	/// OnTruckArrived.
	/// </summary>
	private bool isCanPressVoucher = true;

	/// <summary>
	/// Set by GetGachaCar during a press and read later by OnTruckArrived to unlock and show the
	/// won car.
	/// </summary>
	private string carRarity = string.Empty;
	private string carId = string.Empty;

	/// <summary>
	/// Runs on each enable, so returning to this screen resets the vouchers, hides the world and
	/// after-truck UI, and replays the intro.
	/// </summary>
	void OnEnable()
	{
		InitAllVoucher();
		pfx_confetti.SetActive(false);
		gachaWorld.SetActive(false);
		ui_afterTruck.SetActive(false);
		gachaUI_Animator.Show_GachaView();

		FC_AudioController.Instance.OnGachaMusic();
	}

	void Start()
	{
		InitButtons();
		// 50 + 20 + 30 gives 100.
		totalChance = casualChance + eliteChance + uniqueChance;
	}

	void InitButtons()
	{
		btnDoGachaAgain.onClick.AddListener(_OnBackToGacha);
		btnExitGacha.onClick.AddListener(_OnBackToMain);
		btnPlayUseNewCar.onClick.AddListener(_OnBackToMain);
		btnShare.onClick.AddListener(_OnShareGacha);

		// Each listener captures a literal index, so button i drives VoucherAnimatorList[i] and
		// VoucherText[i].
		VoucherList[0].onClick.AddListener(() => 
		                                   {
			OnVoucherPressed(0);
		});

		VoucherList[1].onClick.AddListener(() => 
		                                   {
			OnVoucherPressed(1);
		});

		VoucherList[2].onClick.AddListener(() => 
		                                   {
			OnVoucherPressed(2);
		});

		VoucherList[3].onClick.AddListener(() => 
		                                   {
			OnVoucherPressed(3);
		});

		VoucherList[4].onClick.AddListener(() => 
		                                   {
			OnVoucherPressed(4);
		});

	}

	void _OnBackToMain()
	{
		// Refused during a draw, and the flag is cleared before the scene load so repeated taps
		// request it only once.
		if (!isCanPressVoucher) return;
		FC_AudioController.Instance.OnButtonPress();
		isCanPressVoucher = false;
		FC_SceneManager.Instance.GoToScene(Views.VIEW_MAIN_GAME, null);

	}

	void _OnBackToGacha()
	{
		FC_AudioController.Instance.OnButtonPress();
		gachaUI_Animator.Show_GachaView();
		ui_afterTruck.SetActive(false);

		ScreenShotSystem.instance.DisableScreenshot();
		// waitTruckThenShowUI is shared, so any pending callbacks from an earlier sequence run at
		// once (the back key and the draw's analytics) before it is reused.
		if (waitTruckThenShowUI != null && waitTruckThenShowUI.IsActive())
		{
			waitTruckThenShowUI.Complete(true);
		}
		waitTruckThenShowUI = DOTween.Sequence();
		// The world is hidden 0.3 s later, after the gacha view has begun showing again.
		waitTruckThenShowUI.InsertCallback(0.3f, HideWorld);
	}

	void _OnShareGacha()
	{
		FC_AudioController.Instance.OnButtonPress();
		// The screenshot is requested before the share panel opens.
		ScreenShotSystem.instance.GetGachaScreenShot();

		ShareController.Instance.Show(SHARE_FROM.GACHA);
	}

	void HideWorld()
	{
		gachaWorld.SetActive(false);
	}

	void InitAllVoucher()
	{
		// The layout group arranges the vouchers for 0.5 s and is then disabled, so later voucher
		// animations can move them without the group repositioning them.
		h_group.enabled = true;
		isCanPressVoucher = true;

		for (int i = 0; i < VoucherList.Length; i++)
		{
			VoucherList[i].gameObject.SetActive(true);
			VoucherList[i].transform.localScale = Vector3.one;
			VoucherList[i].interactable = true;
		}

		if (waitTruckThenShowUI != null && waitTruckThenShowUI.IsActive())
		{
			// Kill, not Complete, so pending callbacks from an earlier truck sequence are dropped
			// on re-enable.
			waitTruckThenShowUI.Kill();
		}

		waitTruckThenShowUI = DOTween.Sequence();

		waitTruckThenShowUI.InsertCallback(0.5f, () => 
		                                   {
			h_group.enabled = false;
		});
	}

	/// <summary>
	/// When coins are below GachaPrice, every active voucher becomes non-interactable; otherwise
	/// nothing changes.
	/// </summary>
	void UpdateVoucher()
	{
		// GachaPrice is the same coin threshold that OnVoucherPressed checks.
		if (PlayerProgress.Instance.GetCurrentMoney >= GameParam.GachaPrice)
			return;

		for (int i = 0; i < VoucherList.Length; i++)
		{
			if (VoucherList[i].gameObject.activeSelf)
			{
				VoucherList[i].interactable = false;
			}
		}
	}

	void OnVoucherPressed(int index)
	{
		if (!isCanPressVoucher) return;

		// The achievement trigger runs before the coin check, so it fires even on a press rejected
		// for lack of coins.
		PlatformController.TriggerGPGS("YOUR_GACHA_ACHIEVEMENT_ID");

		//check
		if (PlayerProgress.Instance.GetCurrentMoney < GameParam.GachaPrice)
		{
			FC_Event.OnPopNotif("Not Enough Coin");
			return;
		}
		pfx_confetti.SetActive(false);
		gachaUI_blocker.SetActive(true);
		FC_AudioController.Instance.OnButtonPress();

		// GetGachaCar takes the coins and sets carRarity, which the voucher text below relies on.
		carId = GetGachaCar();

		// OnVoucherScratchComplete runs when this voucher's animation finishes.
		VoucherAnimatorList[index].AnimateVoucherToTop(OnVoucherScratchComplete);
		FC_AudioController.Instance.OnPlayScratch();
		isCanPressVoucher = false;
		VoucherText[index].text = carRarity;
		// The back key stays off until 1.75 s after the truck arrives.
		FC_Event.OnToogleBackKey(false);
	}

	void OnVoucherScratchComplete()
	{
		gachaUI_Animator.Hide_GachaView();
		gachaWorld.SetActive(true);
		// Clears any stale OpenTruck trigger so the truck opens only when OnTruckArrived sets it.
		truckBoxAnimator.ResetTrigger("OpenTruck");
		FC_AudioController.Instance.OnTruckCame();
	}

	public void OnTruckArrived()
	{
		gachaUI_blocker.SetActive(false);

		// The car is equipped and unlocked before the mesh is spawned, so the spawn event and the
		// preview see the new car.
		PlayerProgress.Instance.SetCurrentCar(carId);
		PlayerProgress.Instance.UnlockCar(carId);

		FC_Event.OnSpawnPlayerCar();

		gachaResultCar.SpawnMesh(carId);
		gachaResultCar.SetMaterialToUnLocked();

		truckBoxAnimator.SetTrigger("OpenTruck");
		FC_AudioController.Instance.OnOpenTruck();
		FC_AudioController.Instance.OnFanFare();


		isCanPressVoucher = true;
		if (waitTruckThenShowUI != null && waitTruckThenShowUI.IsActive())
		{
			waitTruckThenShowUI.Kill();
		}

		waitTruckThenShowUI = DOTween.Sequence();
		// Timeline from arrival: at 1.5 s the result UI, screenshot setup and confetti; at 1.75 s
		// the back key returns and analytics fire.
		waitTruckThenShowUI.InsertCallback(1.5f, () => 
		                                   {
			ui_afterTruck.SetActive(true);
			ScreenShotSystem.instance.SetupScreenshot();
			pfx_confetti.SetActive(true);

		});

		waitTruckThenShowUI.InsertCallback(1.75f, () =>
		                                   {
			FC_Event.OnToogleBackKey(true);

			FC_AnalyticController.Instance.OnAnalytic_T07();
		});
	}

	public void ShowUI()
	{
		// Replaces the shared sequence without killing it, and both callbacks fire at 1 s.
		waitTruckThenShowUI = DOTween.Sequence();
		waitTruckThenShowUI.InsertCallback(1f, () => 
		                                   {
			ui_afterTruck.SetActive(true);
		});

		waitTruckThenShowUI.InsertCallback(1f, () =>
		                                   {
			FC_Event.OnToogleBackKey(true);
		});
	}

	string GetGachaCar()
	{
		// The price is deducted before the roll, on every call.
		PlayerProgress.Instance.SubstractMoney();


		List<GameData_CarList> carList = new List<GameData_CarList>();

		// With weights 50/30/20: a roll of 85 is above 80 and gives Elite; 60 is above 50 and
		// gives Unique; exactly 50 gives Casual, because both tests are strict.
		float roll = UnityEngine.Random.Range(0f, totalChance);

		if (roll > (casualChance + uniqueChance))
		{
			carRarity = GameParam.Elite;
		}
		else if (roll > casualChance)
		{
			carRarity = GameParam.Unique;
		}
		else
		{
			carRarity = GameParam.Casual;
		}

		int carCount = PlayerProgress.Instance.AvailableCars.Count;
		for (int i = 0; i < carCount; i++)
		{
			// Only cars of the rolled rarity whose unlock case is not INSTALL_APPS are eligible.
			if (PlayerProgress.Instance.AvailableCars[i].Car_Rarity == carRarity
			    && PlayerProgress.Instance.AvailableCars[i].Car_Unlock_Case != CAR_UNLOCK_CASE.INSTALL_APPS)
			{
				carList.Add(PlayerProgress.Instance.AvailableCars[i]);
			}
		}

		// The int overload excludes the maximum, so value falls in 0 to Count - 1.
		int value = UnityEngine.Random.Range(0, carList.Count);

		return carList[value].Car_ID;
	}
}
