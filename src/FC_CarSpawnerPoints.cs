using UnityEngine;

/// <summary>
/// The points where the player's car is placed at each reset.
/// </summary>
public class FC_CarSpawnerPoints : MonoBehaviour
{
	public static FC_CarSpawnerPoints Instance;

	public Transform[] spawnPoints;

	void Awake()
	{
		Instance = this;
	}

	public Transform GetRandomPoints()
	{
		return spawnPoints[Random.Range(0, spawnPoints.Length)];
	}
}
