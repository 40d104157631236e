using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between the views of the main scene behind the screen transition, and loads the main
/// scene.
/// </summary>
public class FC_SceneManager : MonoBehaviour
{
	public static FC_SceneManager Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// FC_GameView switches the roots; the view that opens hides the transition and gives the back
	/// key back.
	/// </summary>
	public void GoToScene(string view, Action callback = null)
	{
		FC_Event.OnToogleBackKey(false);
		FC_Event.OnHandleUI_ScreenTransition_Show();
		FC_Event.OnChangeView(view);

		if (callback != null)
		{
			callback();
		}
	}

	public void GoToGameScene()
	{
		SceneManager.LoadScene(Views.VIEW_MAIN_GAME);
	}
}
