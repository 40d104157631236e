/*
 * Forwards OnTruckArrived to GachaController, which equips the car and opens the truck.
 */
using UnityEngine;

public class GachaTruckArrived : MonoBehaviour 
{
	public GachaController parent;
	public void OnTruckArrived()
	{
		parent.OnTruckArrived();
	}
}
