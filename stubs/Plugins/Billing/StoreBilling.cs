// Stand-in for the platform store's in-app billing service (the store's own purchase dialog and payment).
// There is no store here: every purchase answers "not paid" (the player cancelled), so nothing is charged and the
// game grants nothing. Only a test's own call may change that: PayNextPurchaseForTest() makes the next single
// purchase answer "paid" with a receipt of this stand-in; after that purchase the answer is "not paid" again.
using System;

public static class StoreBilling
{
	private static bool payNext;
	private static int transactionCount;

	// Test hook: the next Purchase answers "paid". No game code calls this.
	public static void PayNextPurchaseForTest()
	{
		payNext = true;
	}

	// Asks the store to charge for productId. payload (the game's unique purchase id) travels back inside the receipt.
	// Answers through exactly one of the callbacks: onPaid(receipt) or onNotPaid(reason).
	public static void Purchase(string productId, string payload, Action<string> onPaid, Action<string> onNotPaid)
	{
		if (!payNext)
		{
			onNotPaid("cancelled");
			return;
		}
		payNext = false;
		transactionCount++;
		string receipt = "{\"store\":\"stand-in\",\"productId\":\"" + productId + "\",\"transactionId\":\"" + transactionCount
			+ "\",\"payload\":\"" + payload + "\"}";
		onPaid(receipt);
	}
}
