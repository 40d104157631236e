// Build index 1, the world part: the managers (outside the three view roots, so they keep their event handlers while
// the garage or the gacha shows), the town under mainGameRoot, and the player's car, kept active beside it (the garage
// and the gacha set its car while the town is hidden).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The layer of the road surface, the ground the car motor's ray looks for (FC_TankMotor.groundLayer).
	/// </summary>
	const int GroundLayer = 8;

	static void BuildWorld()
	{
		Transform managers = Obj("GameManagers", null).transform;
		controller = Add<FC_Controller>(Obj("Controller", managers));
		Add<FC_GameController>(Obj("GameController", managers));
		Add<FC_GameCarData>(Obj("GameCarData", managers)).json_CarData = Data("cars.json");
		Add<FC_AchievementController>(Obj("AchievementController", managers)).json_Achievements = Data("achievements.json");
		Add<ParticleSpawner>(Obj("ParticleSpawner", managers)).lifeTime = 2f;
		Add<FC_SceneManager>(Obj("SceneManager", managers));
		Add<Debug_GameInput>(Obj("GameInput", managers));
		Add<FC_CameraShakeController>(Obj("CameraShake", managers));

		GameObject screenShot = Obj("ScreenShotSystem", managers);
		Add<ScreenShotSystem>(screenShot).gachaCamera = Obj("GachaCamera", screenShot.transform, false);

		// The engine sound's own object is switched on and off by the game; it starts off, in the menu.
		GameObject engine = Obj("EngineSound", managers);
		Add<FC_EngineSound>(engine).mEngineSound = Add<AudioSource>(Obj("EngineAudio", engine.transform, false));

		// One pool per star, in CHASER_TYPE order (the pool's index is its type).
		GameObject chasers = Obj("ChaserController", managers);
		var chaserController = Add<FC_ChaserControllerDumb>(chasers);
		chaserController.isHaveEnemies = true;
		chaserController.ChaserList = new ChaserPool[7];
		for (int i = 0; i < 7; i++) chaserController.ChaserList[i] = Add<ChaserPool>(Obj("Pool_" + (CHASER_TYPE)i, chasers.transform));

		// Spawn points on the roads, each facing a building (or the kiosks) 12 to 15 units ahead.
		GameObject spawner = Obj("CarSpawnerPoints", managers);
		Add<FC_CarSpawnerPoints>(spawner).spawnPoints = new[] {
			SpawnPoint("SpawnPoint0", spawner.transform, new Vector3(0f, 0f, 35f), 90f),
			SpawnPoint("SpawnPoint1", spawner.transform, new Vector3(0f, 0f, -35f), -90f),
			SpawnPoint("SpawnPoint2", spawner.transform, new Vector3(35f, 0f, 0f), 0f),
			SpawnPoint("SpawnPoint3", spawner.transform, new Vector3(-20f, 0f, 0f), -90f),
		};

		mainGameRoot = Obj("MainGame", null);
		BuildTown(mainGameRoot.transform);
		controller.mTankController = BuildPlayerCar(null);
	}

	/// <summary>
	/// Two crossing roads 30 wide (the ground), a building block in each corner beside the crossing, three kiosks
	/// on the west road and a parked bike in front of SpawnPoint0. The buildings stand beside the road, not on
	/// it: a car that drives into one leaves the ground and stops there (the physics has no collision response),
	/// while a kiosk stands on the road and is driven through, costing a hit.
	/// </summary>
	static void BuildTown(Transform parent)
	{
		Transform town = Obj("Town", parent).transform;
		TownBox("RoadNS", town, new Vector3(0f, -0.5f, 0f), new Vector3(30f, 1f, 300f), GameParam.TAG_GROUND).layer = GroundLayer;
		TownBox("RoadEW", town, new Vector3(0f, -0.5f, 0f), new Vector3(300f, 1f, 30f), GameParam.TAG_GROUND).layer = GroundLayer;
		TownBox("BuildingNE", town, new Vector3(35f, 5f, 35f), new Vector3(40f, 10f, 40f), GameParam.TAG_BUILDING);
		TownBox("BuildingNW", town, new Vector3(-35f, 5f, 35f), new Vector3(40f, 10f, 40f), GameParam.TAG_BUILDING);
		TownBox("BuildingSE", town, new Vector3(35f, 5f, -35f), new Vector3(40f, 10f, 40f), GameParam.TAG_BUILDING);
		TownBox("BuildingSW", town, new Vector3(-35f, 5f, -35f), new Vector3(40f, 10f, 40f), GameParam.TAG_BUILDING);
		for (int i = 0; i < 3; i++) TownBox("Kiosk" + i, town, new Vector3(-35f - 15f * i, 1.5f, 0f), new Vector3(3f, 3f, 3f), GameParam.TAG_BUILDING);
		Add<ParkingBikeCollide>(TownBox("ParkingBike", town, new Vector3(8f, 0.5f, 35f), new Vector3(0.6f, 1f, 1.8f), "Untagged"));
	}

	/// <summary>
	/// The player's car. The body has no gravity (nothing holds a body up in the plain physics; the motor moves the
	/// car along the ground itself) and damped spin, so an explosion's spin has died down by the next run, as the
	/// ground would stop it. SetCar sets the settings and the collider from the car list and the mesh.
	/// </summary>
	static FC_TankController BuildPlayerCar(Transform parent)
	{
		GameObject car = Obj("PlayerCar", parent);
		car.tag = GameParam.TAG_PLAYER;
		var body = Add<Rigidbody>(car);
		body.mass = 1000f;
		body.drag = 1f;
		body.angularDrag = 5f;
		body.useGravity = false;
		var box = Add<BoxCollider>(car);
		box.center = new Vector3(0f, 0.75f, 0f);
		box.size = new Vector3(2f, 1.5f, 4f);

		var setting = Add<FC_Tank_Setting>(car);
		setting.MaxCarHealth = 3;
		setting.MaxAccelPower = 2f;
		Add<FC_TankMotor>(car).groundLayer = 1 << GroundLayer;
		var health = Add<FC_TankHealth>(car);
		health.LowDamageParticle = Obj("SmokeLow", car.transform, false);
		health.HiDamageParticle = Obj("SmokeHigh", car.transform, false);
		Add<FC_PlayerCarMeshCreator>(car).meshParent = Obj("Mesh", car.transform).transform;

		// The trigger around the car reaches past the 7 to 10 units (on each axis) at which chasers spawn.
		GameObject near = Obj("NearCarChecker", car.transform);
		var nearBox = Add<BoxCollider>(near);
		nearBox.isTrigger = true;
		nearBox.center = new Vector3(0f, 1f, 0f);
		nearBox.size = new Vector3(22f, 4f, 22f);

		var tank = Add<FC_TankController>(car);
		tank.nearCarCheck = Add<FC_NearestCarChecker>(near);
		return tank;
	}

	static Transform SpawnPoint(string name, Transform parent, Vector3 position, float yaw)
	{
		Transform point = Obj(name, parent).transform;
		point.position = position;
		point.rotation = Quaternion.Euler(0f, yaw, 0f);
		return point;
	}

	/// <summary>
	/// A static box: the object at the box's centre, its BoxCollider of that size.
	/// </summary>
	static GameObject TownBox(string name, Transform parent, Vector3 center, Vector3 size, string tag)
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		go.transform.position = center;
		Add<BoxCollider>(go).size = size;
		return go;
	}
}
