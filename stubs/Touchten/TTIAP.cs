// Plain stand-in for the maker's platform SDK store (Fentaza.IAP.TTIAP and Touchten.IAP.TTIAP), written from the game's calls;
// not the SDK's code. The store answers unpaid: no localized price, Purchase fails (not cancelled), RestorePurchase returns no
// items. Only a test's own call to Fentaza.IAP.TTIAP.Test_MarkBought marks a product bought; nothing in the game calls it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.IAP
{
	public class IAPPriceResult
	{
		public bool IsSuccess { get; internal set; }
		public string LocalPrice { get; internal set; }
	}

	public class IAPPurchaseResult
	{
		public bool IsSuccess { get; internal set; }
		public bool IsCancelled { get; internal set; }
	}

	public static class TTIAP
	{
		/// <summary>Products a test has marked bought; Touchten.IAP.TTIAP and Unibiller read it too.</summary>
		internal static readonly List<string> Bought = new List<string>();

		/// <summary>Test hook: makes later Purchase of the product succeed, and restore and purchase count report it.</summary>
		public static void Test_MarkBought(string productId)
		{
			if (!Bought.Contains(productId))
				Bought.Add(productId);
		}

		/// <summary>The stand-in store has no prices: always answers IsSuccess false and an empty price.</summary>
		public static void GetLocalizedPrice(string productId, Action<IAPPriceResult> callback)
		{
			Debug.Log("[TTIAP] GetLocalizedPrice " + productId + ": none");
			if (callback != null)
				callback(new IAPPriceResult { IsSuccess = false, LocalPrice = string.Empty });
		}

		public static void Purchase(string productId, Action<IAPPurchaseResult> callback)
		{
			bool bought = Bought.Contains(productId);
			Debug.Log("[TTIAP] Purchase " + productId + ": " + (bought ? "success" : "failed (not paid)"));
			if (callback != null)
				callback(new IAPPurchaseResult { IsSuccess = bought, IsCancelled = false });
		}

		public static void Reset()
		{
			Bought.Clear();
		}
	}
}

namespace Touchten.IAP
{
	public class IAPError
	{
		public string Message { get; internal set; }
	}

	public class IAPRestoreResult
	{
		public IAPError Error { get; internal set; }
		public List<string> ItemIds { get; internal set; }
	}

	public static class TTIAP
	{
		/// <summary>Answers without error, with the products a test has marked bought (none otherwise).</summary>
		public static void RestorePurchase(Action<IAPRestoreResult> callback)
		{
			var items = new List<string>(Fentaza.IAP.TTIAP.Bought);
			Debug.Log("[TTIAP] RestorePurchase: " + items.Count + " item(s)");
			if (callback != null)
				callback(new IAPRestoreResult { Error = null, ItemIds = items });
		}
	}
}
