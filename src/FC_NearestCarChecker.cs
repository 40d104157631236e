using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A trigger around the player's car that keeps the chasers inside it.
/// </summary>
public class FC_NearestCarChecker : MonoBehaviour
{
	public List<GameObject> chaseCarList;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(GameParam.TAG_CHASER) && !chaseCarList.Contains(other.gameObject))
		{
			chaseCarList.Add(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		chaseCarList.Remove(other.gameObject);
	}

	public void ResetChaseCarList()
	{
		chaseCarList.Clear();
	}

	/// <summary>
	/// A chaser that left play by deactivating sends no exit, so only active ones count.
	/// </summary>
	public bool isHaveAvailableActiveChaser()
	{
		return chaseCarList.Exists(chaser => chaser != null && chaser.activeInHierarchy);
	}
}
