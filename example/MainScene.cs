// Build index 1: the main game. Its parts are built in MainSceneWorld.cs (managers, town, player's car),
// MainSceneGarage.cs, MainSceneGacha.cs and MainSceneUI.cs (the UI, and FC_GameView over the three roots).
using UnityEngine;

public static partial class Scenes
{
	static Transform canvas;
	static GameObject mainGameRoot, garageRoot, gachaRoot;
	static FC_Controller controller;

	static void BuildMainScene()
	{
		BuildWorld();
		BuildGarage();
		BuildGacha();
		// The scene's canvas, last, is drawn over the three roots.
		canvas = Ui("Canvas", null).transform;
		BuildMainUI();
	}
}
