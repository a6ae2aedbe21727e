// Stand-in for the Prime31 Google billing plug-in: billing is supported, each product asked for is known by its id alone, and every purchase comes back unpaid.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public string originalJson;
		public string signature;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string title;
		public string description;
		public string price;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void OnBillingSupported()
		{
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent();
			}
		}

		internal static void OnQueryInventorySucceeded(List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
			{
				queryInventorySucceededEvent(new List<GooglePurchase>(), skus);
			}
		}

		internal static void OnPurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent(error, response);
			}
		}

		internal static void OnConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null)
			{
				consumePurchaseFailedEvent(error);
			}
		}
	}

	public static class GoogleIAB
	{
		/// <summary>
		/// The billing response code for a purchase that was not paid.
		/// </summary>
		public const int UNPAID_RESPONSE = 1;

		public static void init(string publicKey)
		{
			GoogleIABManager.OnBillingSupported();
		}

		/// <summary>
		/// Each SKU asked for is known by its id alone: no title or price is had here.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.OnQueryInventorySucceeded(new List<string>(skus).ConvertAll(sku => new GoogleSkuInfo { productId = sku }));
		}

		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.OnPurchaseFailed("Not paid: " + sku, UNPAID_RESPONSE);
		}

		public static void consumeProduct(string sku)
		{
			GoogleIABManager.OnConsumePurchaseFailed("Nothing to consume: " + sku);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(obj);
		}
	}
}
