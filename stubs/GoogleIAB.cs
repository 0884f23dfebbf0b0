// A plain stand-in for the store's billing plug-in, which this project does not hold. The store
// answers unpaid: a purchase does not succeed. Only a test's own call to AnswerPaid makes it
// answer paid; then a purchase is owned until it is consumed.
using System;
using System.Collections.Generic;

public class GooglePurchase {
	public string productId;
}

public static class GoogleIABManager {
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	// Raised with the product's sku when the store does not sell it.
	public static event Action<string> purchaseFailedEvent;

	internal static void PurchaseSucceeded(string sku) => purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
	internal static void ConsumePurchaseSucceeded(string sku) => consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
	internal static void PurchaseFailed(string sku) => purchaseFailedEvent?.Invoke(sku);
}

public static class GoogleIAB {
	static bool paid;
	static readonly HashSet<string> owned = new HashSet<string>();

	// For tests only: makes the store answer paid, or unpaid again.
	public static void AnswerPaid(bool answer) => paid = answer;

	public static void init(string publicKey) { }

	public static void purchaseProduct(string sku) {
		if (!paid) {
			GoogleIABManager.PurchaseFailed(sku);
			return;
		}
		owned.Add(sku);
		GoogleIABManager.PurchaseSucceeded(sku);
	}

	public static void consumeProduct(string sku) {
		if (owned.Remove(sku)) GoogleIABManager.ConsumePurchaseSucceeded(sku);
	}
}
