// Plain stand-in for Unibill's Unibiller, written from the game's calls; not Unibill's code.
// The store answers unpaid: the purchase count is 0 unless a test marked the product bought (Fentaza.IAP.TTIAP.Test_MarkBought).
using UnityEngine;

public static class Unibiller
{
	public static int GetPurchaseCount(string productId)
	{
		int count = Fentaza.IAP.TTIAP.Bought.Contains(productId) ? 1 : 0;
		Debug.Log("[Unibiller] GetPurchaseCount " + productId + ": " + count);
		return count;
	}
}
