// The assets the game loads by path (Resources.Load), as blank placeholders: the chaser prefabs, the meshes of the
// player's cars, the car materials and the particles.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The chaser prefabs in CHASER_TYPE order, under _ChaserCar (ChaserPool) and _EnemyCarPrefabs (ChaserPool_Smart).
	/// </summary>
	static readonly string[] chaserPrefabNames = {
		"_Chaser_01_Ambulance", "_Chaser_02_SatpolPP", "_Chaser_03_Police_White", "_Chaser_04_Police_Brown",
		"_Chaser_05_Baracuda", "_Chaser_06_Anoa", "_Chaser_07_Zeus"
	};

	static void RegisterResources()
	{
		foreach (string name in chaserPrefabNames)
		{
			UnityHost.RegisterResource("_ChaserCar/" + name, ChaserCar(name));
			UnityHost.RegisterResource("_EnemyCarPrefabs/" + name, SmartChaserCar(name));
		}
		foreach (GameCarData car in JsonConvert.DeserializeObject<List<GameCarData>>(Data("cars.json").text))
		{
			UnityHost.RegisterResource("_MyCarMesh/" + car.Car_ID, CarMesh(car.Car_ID));
		}
		foreach (string name in new[] { "mat_Pallete_Car_Normal", "mat_Pallete_Car_Xray", "mat_Pallete_Car_Xray_Enemy", "mat_Locked_Car" })
		{
			UnityHost.RegisterResource("_CarMaterial/" + name, CarMaterial(name));
		}
		foreach (PARTICLE_TYPE type in Enum.GetValues(typeof(PARTICLE_TYPE)))
		{
			UnityHost.RegisterResource("_Particles/" + type, UnityHost.NewPrefab(type.ToString()));
		}
	}

	/// <summary>
	/// The wheel-collider chaser that ChaserPool spawns.
	/// </summary>
	static GameObject ChaserCar(string name)
	{
		FC_BemperChaser bumper;
		GameObject car = ChaserBody(name, out bumper);
		var chaser = Add<AI_CarChaser>(car);
		chaser.enginePower = 2000f;
		chaser.maxSteer = 30f;
		chaser.maxSpeed = 10f;
		chaser.mRigid = car.GetComponent<Rigidbody>();
		chaser.mBemper = bumper;
		chaser.mCenterOfMass = Obj("CenterOfMass", car.transform).transform;
		chaser.mCenterOfMass.localPosition = new Vector3(0f, 0.3f, 0f);
		chaser.front_wheels = new[] { ChaserWheel("WheelFL", car, -0.9f, 1.4f), ChaserWheel("WheelFR", car, 0.9f, 1.4f) };
		chaser.back_wheels = new[] { ChaserWheel("WheelBL", car, -0.9f, -1.4f), ChaserWheel("WheelBR", car, 0.9f, -1.4f) };
		return car;
	}

	/// <summary>
	/// The component chaser that ChaserPool_Smart spawns: controller, motor, health and mesh.
	/// </summary>
	static GameObject SmartChaserCar(string name)
	{
		FC_BemperChaser bumper;
		GameObject car = ChaserBody(name, out bumper);
		var chaser = Add<FC_ChaserController>(car);
		chaser.mBemper = bumper;
		chaser.MaxHp = 3;
		chaser.MinSpeedToCollide = 3f;
		Add<FC_ChaserMotor>(car);
		var health = Add<FC_ChaserHealth>(car);
		health.LowDamageParticle = Obj("SmokeLow", car.transform, false);
		health.HiDamageParticle = Obj("SmokeHigh", car.transform, false);
		var mesh = Add<FC_PlayerCarMeshCreator>(car);
		mesh.meshParent = Obj("Mesh", car.transform).transform;
		mesh.currentMesh = Obj("Body", mesh.meshParent);
		Add<MeshRenderer>(mesh.currentMesh);
		return car;
	}

	/// <summary>
	/// A chaser's root (tagged Chaser, with its body and box) and the trigger on its front bumper.
	/// </summary>
	static GameObject ChaserBody(string name, out FC_BemperChaser bumper)
	{
		GameObject car = UnityHost.NewPrefab(name);
		car.tag = GameParam.TAG_CHASER;
		var body = Add<Rigidbody>(car);
		body.mass = 1500f;
		body.useGravity = false;
		var box = Add<BoxCollider>(car);
		box.center = new Vector3(0f, 0.75f, 0f);
		box.size = new Vector3(2f, 1.5f, 4f);
		var bumperBox = Add<BoxCollider>(Obj("Bumper", car.transform));
		bumperBox.isTrigger = true;
		bumperBox.center = new Vector3(0f, 0.75f, 2.2f);
		bumperBox.size = new Vector3(1.8f, 0.6f, 0.4f);
		bumper = Add<FC_BemperChaser>(bumperBox.gameObject);
		return car;
	}

	static WheelCollider ChaserWheel(string name, GameObject car, float x, float z)
	{
		GameObject wheel = Obj(name, car.transform);
		wheel.transform.localPosition = new Vector3(x, 0.35f, z);
		return Add<WheelCollider>(wheel);
	}

	/// <summary>
	/// A car model for the player's car: the box its collider size is copied from, and a renderer; the three cars
	/// with separate body and wheel materials have their renderers on a child with an FC_MaterialSetter. Car_039
	/// keeps a scale of its own.
	/// </summary>
	static GameObject CarMesh(string id)
	{
		GameObject mesh = UnityHost.NewPrefab(id);
		var box = Add<BoxCollider>(mesh);
		box.center = new Vector3(0f, 0.75f, 0f);
		box.size = new Vector3(2f, 1.5f, 4f);
		if (id == "Car_039") mesh.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		if (id != "Car_070" && id != "Car_071" && id != "Car_072")
		{
			Add<MeshRenderer>(mesh);
		}
		else
		{
			GameObject model = Obj("Model", mesh.transform);
			var setter = Add<FC_MaterialSetter>(model);
			setter.body = Add<MeshRenderer>(model);
			setter.wheel_front = Add<MeshRenderer>(Obj("WheelsFront", model.transform));
			setter.wheel_back = Add<MeshRenderer>(Obj("WheelsBack", model.transform));
			setter.mat_body = CarMaterial("mat_" + id + "_Body");
			setter.mat_wheel = CarMaterial("mat_" + id + "_Wheel");
			setter.mat_body_x = CarMaterial("mat_" + id + "_Body_Xray");
			setter.mat_wheel_x = CarMaterial("mat_" + id + "_Wheel_Xray");
		}
		return mesh;
	}

	static Material CarMaterial(string name)
	{
		return new Material { name = name };
	}
}
