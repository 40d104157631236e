/// <summary>
/// The debug flags the debug settings window toggles; one instance for the whole run.
/// </summary>
public class PlayerDebugMode
{
	public static readonly PlayerDebugMode Instance = new PlayerDebugMode();

	public bool isDebugFrameRate;
	public bool isDebugAnalytic;
	public bool isCheatEnabled;
	public bool isAdsControllerEnabled;
}
