using System;
using UnityEngine;

/// <summary>
/// Buys a real-money product: gets a unique purchase id from the server (generatePurchaseUniqueId),
/// has the store charge for the product with that id as payload, then hands the store's receipt to
/// the server (execPurchase), which grants the product. Only a purchase the server has accepted calls
/// the complete listener; a purchase the store did not charge, or that the server refused, ends
/// without granting anything. One purchase runs at a time.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
	private Action completeListener;
	private bool isPurchasing = false;

	public void SetCompleteListener(Action listener)
	{
		completeListener = listener;
	}

	public void StartPurchase(string productId, int price)
	{
		// A second tap while a purchase is still open is ignored.
		if (isPurchasing)
		{
			return;
		}
		isPurchasing = true;
		Debug.Log("Purchase start: " + productId + " (" + price + ")");

		purchaseApi.generatePurchaseUniqueId(this, productId, (error, res) =>
		{
			if (error != null || res == null || res.result.error != null || !res.result.body.result)
			{
				OnPurchaseFailed(productId, res != null && res.result.body != null ? res.result.body.message : "no unique id");
				return;
			}

			StoreBilling.Purchase(productId, res.result.body.uniqueId,
				(receipt) =>
				{
					purchaseApi.execPurchase(this, receipt, productId, (execError, execRes) =>
					{
						if (execError != null || execRes == null || execRes.result.error != null)
						{
							OnPurchaseFailed(productId, "not accepted by the server");
							return;
						}
						isPurchasing = false;
						Debug.Log("Purchase complete: " + productId);
						if (completeListener != null)
						{
							completeListener();
						}
					});
				},
				(reason) =>
				{
					OnPurchaseFailed(productId, reason);
				});
		});
	}

	private void OnPurchaseFailed(string productId, string reason)
	{
		isPurchasing = false;
		Debug.LogWarning("Purchase not completed: " + productId + " (" + reason + ")");
	}
}
