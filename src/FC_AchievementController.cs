using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The game's own achievements (src/Data/achievements.json). The first trigger of a named one
/// completes it; completed names are saved as JSON under "JSON_Achievement_SaveData".
/// </summary>
public class FC_AchievementController : MonoBehaviour
{
	public static FC_AchievementController Instance;

	public TextAsset json_Achievements;
	private List<AchievementData> achievementList;
	private List<string> completedAchievements;

	void Awake()
	{
		Instance = this;
		achievementList = JsonConvert.DeserializeObject<List<AchievementData>>(json_Achievements.text);

		if (ObscuredPrefs.HasKey("JSON_Achievement_SaveData"))
		{
			completedAchievements = JsonConvert.DeserializeObject<List<string>>(ObscuredPrefs.GetString("JSON_Achievement_SaveData"));
		}
		else
		{
			completedAchievements = new List<string>();
		}
	}

	/// <summary>
	/// An unknown or already completed name does nothing.
	/// </summary>
	public void AchievementTrigger(string achievementName)
	{
		int index = achievementList.FindIndex(data => data.name == achievementName);
		if (index < 0 || completedAchievements.Contains(achievementName)) return;

		completedAchievements.Add(achievementName);
		ObscuredPrefs.SetString("JSON_Achievement_SaveData", JsonConvert.SerializeObject(completedAchievements));
		ObscuredPrefs.Save();

		Debug.Log("Achievement Complete = " + achievementName);
		FC_AnalyticController.Instance.OnAnalytic_T13(achievementList[index].ID);
	}

	public bool isHaveAnyCompleteAchievement()
	{
		return completedAchievements.Count > 0;
	}
}
