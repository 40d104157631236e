/*
 * Logs a message when FinishAnimation is called and does nothing else.
 */
using UnityEngine;

public class FinishTruckAnimation : MonoBehaviour 
{

	public void FinishAnimation()
	{
		Debug.Log("Finish Animation");
	}
}
