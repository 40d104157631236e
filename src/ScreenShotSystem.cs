using UnityEngine;

/// <summary>
/// Takes the screenshots the result screen and the share window show.
/// </summary>
public class ScreenShotSystem : MonoBehaviour
{
	public static ScreenShotSystem instance;

	/// <summary>
	/// The camera that frames the gacha result for its screenshot.
	/// </summary>
	public GameObject gachaCamera;
	public Texture2D lastScreenShot;

	void Awake()
	{
		instance = this;
	}

	public Texture2D GetGameScreenShot()
	{
		lastScreenShot = CaptureScreen();
		return lastScreenShot;
	}

	public void GetGachaScreenShot()
	{
		lastScreenShot = CaptureScreen();
	}

	public void SetupScreenshot()
	{
		gachaCamera.SetActive(true);
	}

	public void DisableScreenshot()
	{
		gachaCamera.SetActive(false);
	}

	private Texture2D CaptureScreen()
	{
		Texture2D shot = new Texture2D(Screen.width, Screen.height);
		shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		shot.Apply();
		return shot;
	}
}
