// The main scene's garage root: the row of cars with its scroll view, the car's name and price or status, and the
// use/buy, close and cheat unlock-all buttons.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The layer of the garage's car slots, the only thing the centre ray looks for.
	const int GarageCarLayer = 10;

	static void BuildGarage()
	{
		garageRoot = Obj("Garage", null, false);
		var garage = Add<GarrageController>(garageRoot);
		garage.waitScroll = 0.5f;

		// The row of cars, 5 apart along x, seen from a ray origin in front of the first slot.
		Transform world = Obj("GarageWorld", garageRoot.transform).transform;
		Transform rayOrigin = Obj("CarRayOrigin", world).transform;
		rayOrigin.localPosition = new Vector3(0f, 0.5f, -5f);
		GameObject row = Obj("CarList", world);
		var sorter = Add<FC_PlayerCarSorter>(row);
		sorter.carPrefab = GarageCarPrefab();
		sorter.XOffset = 5f;
		sorter.json_CarData = Data("cars.json");
		garage.carList = sorter;

		Transform ui = Ui("GarageCanvas", garageRoot.transform).transform;
		GameObject view = Ui("svCars", ui);
		Add<ScrollRect>(view);
		var scroller = Add<GarrageScroller>(view);
		scroller.garrageController = garage;
		scroller.listParent = row.transform;
		scroller.mList = row.transform;
		scroller.carRayOrigin = rayOrigin;
		scroller.dragListSize = (RectTransform)Ui("CarListContent", view.transform).transform;
		scroller.mScroll = view.GetComponent<ScrollRect>();
		scroller.maxScrollVelocity = 50f;
		scroller.snapEase = Ease.OutQuad;
		scroller.targetMask = 1 << GarageCarLayer;
		garage.uiScroller = scroller;

		// The use/buy button's label is the price or status line.
		garage.txtCarName = Label("txtCarName", ui);
		garage.btn_UseOrBuy = Btn("btnUseOrBuy", ui);
		garage.txtCarPrice = Label("txtCarPrice", garage.btn_UseOrBuy.transform);
		garage.btn_close = Btn("btnCloseGarage", ui);
		garage.btnDebugUnlockAll = Btn("btnUnlockAllCars", ui, null, false);
	}

	/// <summary>
	/// One slot of the garage row: the car model goes under Mesh (its own collider is switched off), and the
	/// slot's box is what the centre ray hits. The box is narrower than XOffset, so that the centre car, scaled up
	/// to 1.5 (2.5 for the three special cars), still leaves the next slot's centre to its neighbour.
	/// </summary>
	static FC_PlayerCarMeshCreator GarageCarPrefab()
	{
		GameObject prefab = UnityHost.NewPrefab("GarageCar");
		prefab.layer = GarageCarLayer;
		var car = Add<FC_PlayerCarMeshCreator>(prefab);
		car.meshParent = Obj("Mesh", prefab.transform).transform;
		Add<BoxCollider>(prefab).size = new Vector3(3.5f, 2f, 4f);
		return car;
	}
}
