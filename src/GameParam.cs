/*
 * Holds the game's settings as constants and read-only arrays. It has the tag and name strings
 * compared against scene objects, the rarity strings matched with the car list, economy and chase
 * tuning, and short texts that are picked at random.
 */
using UnityEngine;

/// <summary>
/// The game's settings as the scripts read them.
/// </summary>
public static class GameParam
{
	#region Tags and names
	public const string TAG_BUILDING	= "Building";
	public const string TAG_PLAYER		= "Player";
	/// <summary>
	/// ChaserBody sets this tag on each chaser root, and FC_NearestCarChecker keeps only colliders
	/// that carry it.
	/// </summary>
	public const string TAG_CHASER		= "Chaser";
	public const string TAG_GROUND		= "Ground";

	public const string SAND_NAME		= "Sand";
	public const string DEFAULT_CAR_ID	= "Car_001";
	#endregion

	#region Car rarity (the values of Car_Rarity in the car list)
	/// <summary>
	/// These are compared with Car_Rarity as plain strings, so the car list must spell them with
	/// the same case.
	/// </summary>
	public const string Casual	= "Casual";
	public const string Unique	= "Unique";
	public const string Elite	= "Elite";
	#endregion

	#region Economy
	public const int GachaPrice = 100;
	/// <summary>
	/// Free-coin waits in minutes, one step per claim.
	/// </summary>
	public static readonly int[] PeriodicTime = { 5, 10, 30 };
	/// <summary>
	/// Minutes between rental offers, and the runs a rental lasts.
	/// </summary>
	public const int RentTime = 5;
	/// <summary>
	/// FC_Controller lowers RentCarLife once per ended run. When a rental starting at 3 reaches
	/// zero after the third run, the car in LastCarID comes back.
	/// </summary>
	public const int RentLife = 3;
	#endregion

	#region Chase
	/// <summary>
	/// One entry per star and per CHASER_TYPE.
	/// </summary>
	public static readonly int[] MaxChaserPerStar = { 1, 2, 2, 3, 3, 4, 4 };

	public const float MIN_BUSTED_TIME		= 3f;
	public const float MIN_WASTED_TIME		= 5f;
	public const float MIN_BACKWARD_TIME	= 1f;
	public const float BACKWARD_DURATION	= 1f;
	public const float MIN_LAST_DISTANCE	= 1f;
	/// <summary>
	/// Score points between two star ranks.
	/// </summary>
	public const int ScorePerStar			= 20;
	#endregion

	public const string GameVersion = "1.0.0";

	#region Sentences
	private static readonly string[] loadingTexts = {
		"Steer away from the chasers to keep your run alive.",
		"Stay still too long and you will be busted.",
		"Buildings hurt: every hard hit costs health."
	};
	private static readonly string[] rentAdsTexts = {
		"Watch a video and drive this car for a few runs!",
		"Try a rare car for free: watch a video."
	};
	private static readonly string[] shareTexts = {
		"Look at my ride!",
		"Can you escape the chase longer than me?"
	};

	/// <summary>
	/// Random.Range with int bounds excludes the upper one, so the index stays between 0 and Length
	/// - 1. Each read picks again, so two reads can differ.
	/// </summary>
	public static string RandomLoadingText { get { return loadingTexts[Random.Range(0, loadingTexts.Length)]; } }
	public static string RandomRentAds { get { return rentAdsTexts[Random.Range(0, rentAdsTexts.Length)]; } }
	public static string RandomShareSentences { get { return shareTexts[Random.Range(0, shareTexts.Length)]; } }
	#endregion

	#region Share links
	public const string Share_FB_Gacha	= "https://example.com/share/fb/gacha";
	public const string Share_FB_Result	= "https://example.com/share/fb/result";
	public const string Share_TW_Gacha	= "https://example.com/share/tw/gacha";
	public const string Share_TW_Result	= "https://example.com/share/tw/result";
	public const string Share_IG_Gacha	= "https://example.com/share/ig/gacha";
	public const string Share_IG_Result	= "https://example.com/share/ig/result";
	#endregion
}
