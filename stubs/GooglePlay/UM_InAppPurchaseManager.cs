// Stand-in for Ultimate Mobile in-app purchases (UM_InAppPurchaseManager and its client): no store, every purchase and restore ends in failure and nothing counts as bought.
// Test-only: UM_InAppPurchaseManager.Client.MarkPurchasedByTest(productId) marks a product bought and ClearPurchasesByTest() forgets them; the game never calls them.
using System;
using System.Collections.Generic;

public class UM_InAppProduct
{
	public string id;
	public string IOSId;
	public string DisplayName;
	public string Description;
	public string LocalizedPrice;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
	public int ResponceCode;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppClient
{
	private const int BILLING_UNAVAILABLE = 3;

	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	public event Action<UM_BaseResult> OnRestoreFinished;
	public event Action<UM_BillingConnectionResult> OnServiceConnected;

	private readonly HashSet<string> purchased = new HashSet<string>();

	public void Connect()
	{
		if (OnServiceConnected != null) {
			OnServiceConnected(new UM_BillingConnectionResult { isSuccess = false });
		}
	}

	public void Purchase(string productId)
	{
		if (OnPurchaseFinished != null) {
			OnPurchaseFinished(new UM_PurchaseResult { isSuccess = false, product = new UM_InAppProduct { id = productId }, ResponceCode = BILLING_UNAVAILABLE });
		}
	}

	public void RestorePurchases()
	{
		if (OnRestoreFinished != null) {
			OnRestoreFinished(new UM_BaseResult { IsSucceeded = false });
		}
	}

	public bool IsProductPurchased(string productId)
	{
		lock (purchased) {
			return purchased.Contains(productId);
		}
	}

	public void MarkPurchasedByTest(string productId)
	{
		lock (purchased) {
			purchased.Add(productId);
		}
	}

	public void ClearPurchasesByTest()
	{
		lock (purchased) {
			purchased.Clear();
		}
	}
}

public static class UM_InAppPurchaseManager
{
	public static UM_InAppClient Client { get; } = new UM_InAppClient();

	/// <summary>
	/// Starts empty and nothing adds to it here, so both lookups below give null, while the plugin
	/// lists the products from its settings.
	/// </summary>
	public static List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

	public static UM_InAppProduct GetProductById(string id)
	{
		return InAppProducts.Find(p => p.id == id);
	}

	public static UM_InAppProduct GetProductByAndroidId(string androidId)
	{
		// Matches the Android id against id, while the plugin compares it with each product's
		// Android id.
		return GetProductById(androidId);
	}
}
