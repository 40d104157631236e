// The main scene's gacha root: the voucher window over its two backdrops, the truck that brings the drawn car, the
// result buttons; and the animation events that the scratch and truck clips fire.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildGacha()
	{
		gachaRoot = Obj("Gacha", null, false);
		var gacha = Add<GachaController>(gachaRoot);

		// The world the truck drives into: its arrival clip plays when the world is shown, the opening clip on
		// "OpenTruck"; both fire their events to the truck's own object.
		gacha.gachaWorld = Obj("GachaWorld", gachaRoot.transform, false);
		GameObject truck = Obj("Truck", gacha.gachaWorld.transform);
		gacha.truckBoxAnimator = Add<Animator>(truck);
		gacha.truckBoxAnimator.AddEvent(null, 2f, "OnTruckArrived");
		gacha.truckBoxAnimator.AddEvent("OpenTruck", 1f, "FinishAnimation");
		Add<GachaTruckArrived>(truck).parent = gacha;
		Add<FinishTruckAnimation>(truck);
		gacha.gachaResultCar = Add<FC_PlayerCarMeshCreator>(Obj("ResultCar", truck.transform));
		gacha.gachaResultCar.meshParent = gacha.gachaResultCar.transform;
		gacha.pfx_confetti = Obj("pfxConfetti", gacha.gachaWorld.transform, false);

		Transform ui = Ui("GachaCanvas", gachaRoot.transform).transform;
		var view = Add<GachaUIController>(ui.gameObject);
		gacha.gachaUI_Animator = view;
		view.fader_bg1 = ImageFader(Ui("imgGachaBg1", ui));
		view.fader_bg2 = ImageFader(Ui("imgGachaBg2", ui));
		GameObject window = Ui("GachaWindow", ui);
		view.scaler_gachaWindow = Scaler(window);
		Label("txtGachaPrice", window.transform, "Scratch a voucher: " + GameParam.GachaPrice + " coins");
		gacha.btnExitGacha = Btn("btnExitGacha", window.transform);

		// Five vouchers in a row; each one's scratch clip tells its GachaScratch when the scratching is done.
		GameObject row = Ui("Vouchers", window.transform);
		gacha.h_group = Add<HorizontalLayoutGroup>(row);
		gacha.VoucherList = new Button[5];
		gacha.VoucherAnimatorList = new GachaVoucher_Animator[5];
		gacha.VoucherText = new Text[5];
		for (int i = 0; i < 5; i++)
		{
			Button voucher = Btn("btnVoucher" + (i + 1), row.transform);
			var voucherAnimator = Add<GachaVoucher_Animator>(voucher.gameObject);
			voucherAnimator.VoucherRect = (RectTransform)voucher.transform;
			GameObject scratch = Ui("Scratch" + (i + 1), voucher.transform);
			voucherAnimator.scratchAnimator = Add<Animator>(scratch);
			voucherAnimator.scratchAnimator.AddEvent("doScratch", 1f, "OnScratchComplete");
			Add<GachaScratch>(scratch).parent = voucherAnimator;
			gacha.VoucherList[i] = voucher;
			gacha.VoucherAnimatorList[i] = voucherAnimator;
			gacha.VoucherText[i] = Label("txtVoucher" + (i + 1), voucher.transform);
		}

		gacha.gachaUI_blocker = Img("GachaBlocker", ui, false).gameObject;
		gacha.ui_afterTruck = Ui("GachaResult", ui, false);
		gacha.btnDoGachaAgain = Btn("btnGachaAgain", gacha.ui_afterTruck.transform);
		gacha.btnShare = Btn("btnShareGacha", gacha.ui_afterTruck.transform);
		gacha.btnPlayUseNewCar = Btn("btnPlayNewCar", gacha.ui_afterTruck.transform);
	}
}
