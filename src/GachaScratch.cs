/*
 * Forwards OnScratchComplete to the assigned voucher animator's completion handler.
 */
using UnityEngine;

public class GachaScratch : MonoBehaviour 
{
	public GachaVoucher_Animator parent;
	public void OnScratchComplete()
	{
		parent.OnGachaScratchComplete();
	}

}
