/// <summary>
/// View names sent through FC_Event.OnChangeView and OnUpdateCurrentView.
/// </summary>
public static class Views
{
	/// <summary>
	/// Only these strings travel through the view events, so each value must stay distinct; all ten
	/// here differ.
	/// </summary>
	public const string VIEW_MAIN_GAME		= "01_MainGame";
	public const string VIEW_IN_GAME		= "02_InGame";
	public const string VIEW_GACHA			= "03_Gacha";
	public const string VIEW_RENT			= "04_Rent";
	public const string VIEW_GARAGE			= "05_Garage";
	public const string VIEW_SHARE			= "06_Share";
	public const string VIEW_NEWS			= "07_News";
	public const string VIEW_ACHIEVEMENT	= "08_Achievement";
	/// <summary>
	/// Unlike the eight above, the result and setting names carry no two-digit order prefix.
	/// </summary>
	public const string VIEW_RESULT			= "Result";
	public const string VIEW_SETTING		= "Setting";
}
