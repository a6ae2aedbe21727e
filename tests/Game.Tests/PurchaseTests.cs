/*
 * Tests IAPManager's product queries and purchases. Each test clears payment state with
 * Routines.ForgetPayments and initializes IAPManager, passing true for the debug payment. It then
 * starts requests and pumps frames with FrameLoop.RunUntil until the Answered checks hold, and
 * reads success, products, errors and transaction data.
 */
using System.Linq;
using Engine.IAP;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts a payment afresh and asks it for products before buying, as the shop does.
	/// </summary>
	public class PurchaseTests
	{
		/// <summary>
		/// A product request counts as answered once it reports failure or holds at least one
		/// product.
		/// </summary>
		private static bool Answered(RequestProduct request)
		{
			return !request.IsSucceed || request.ProductStruct.Count > 0;
		}

		/// <summary>
		/// A purchase counts as answered once it reports failure or holds its transaction.
		/// </summary>
		private static bool Answered(RequestTransaction request)
		{
			return !request.IsSucceed || request.TransactionStruct != null;
		}

		[Fact]
		public void APurchaseOnGoogleBillingComesBackUnpaid()
		{
			Routines.ForgetPayments();
			IAPManager.Initialize();
			RequestProduct products = new RequestProduct("gold_100");
			RequestTransaction purchase = new RequestTransaction("gold_100");

			Assert.NotNull(IAPManager.GetProductList(products));
			Assert.NotNull(IAPManager.Purchase(purchase));
			Assert.True(FrameLoop.RunUntil(() => Answered(purchase), 5));

			Assert.True(products.IsSucceed);
			Assert.Equal("gold_100", Assert.Single(products.ProductStruct).Id);
			// Without the debug flag the product list comes back, but the purchase fails with an
			// error naming the product and no transaction.
			Assert.False(purchase.IsSucceed);
			Assert.Contains("gold_100", purchase.Error);
			Assert.Null(purchase.TransactionStruct);
		}

		[Fact]
		public void TheDebugPaymentListsTheProductsAskedForAndPaysAfterItsDelay()
		{
			Routines.ForgetPayments();
			IAPManager.Initialize(true);
			RequestProduct products = new RequestProduct("gold_100", "gold_500");
			RequestTransaction purchase = new RequestTransaction("gold_500");

			IAPManager.GetProductList(products);
			IAPManager.Purchase(purchase);

			// The debug payment does not pay at once: right after Purchase the transaction is
			// still null.
			Assert.Null(purchase.TransactionStruct);
			Assert.True(FrameLoop.RunUntil(() => Answered(products) && Answered(purchase), 5));
			Assert.True(products.IsSucceed);
			Assert.Equal(new[] { "gold_100", "gold_500" }, products.ProductStruct.Select(p => p.Id));
			Assert.True(purchase.IsSucceed);
			Assert.Equal("gold_500", purchase.TransactionStruct.ProductId);
			Assert.Equal("123.321", purchase.TransactionStruct.TransactionId);
		}

		[Fact]
		public void AQueryOrPurchaseWhileOneIsWaitingIsRefused()
		{
			Routines.ForgetPayments();
			IAPManager.Initialize(true);
			RequestProduct products = new RequestProduct("gold_100");
			RequestTransaction purchase = new RequestTransaction("gold_100");
			Assert.NotNull(IAPManager.GetProductList(products));
			Assert.NotNull(IAPManager.Purchase(purchase));

			// While a query and a purchase are waiting, new ones return null and leave the waiting
			// ones untouched. A new purchase is accepted once they are answered.
			Assert.Null(IAPManager.GetProductList(new RequestProduct("gold_500")));
			Assert.Null(IAPManager.Purchase(new RequestTransaction("gold_500")));

			Assert.True(FrameLoop.RunUntil(() => Answered(products) && Answered(purchase), 5));
			Assert.Equal("gold_100", products.ProductStruct.Single().Id);
			Assert.Equal("gold_100", purchase.TransactionStruct.ProductId);

			RequestTransaction next = new RequestTransaction("gold_500");
			Assert.NotNull(IAPManager.Purchase(next));
			Assert.True(FrameLoop.RunUntil(() => Answered(next), 5));
			Assert.Equal("gold_500", next.TransactionStruct.ProductId);
		}
	}
}
