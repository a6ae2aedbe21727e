/*
 * Google Play billing backend for BasePayment, built on the Prime31 GoogleIAB plugin. Initialize
 * attaches handlers to the plugin's static events and starts billing setup, and the
 * billing-support events set the flag that IsSupportPayment returns. GetProductList and Purchase
 * first let BasePayment record the waiter. They then query or buy through the plugin, or in debug
 * mode run the base class's timed fake answers. Results arrive later on the event handlers, which
 * fill the stored waiter and consume owned products.
 */
using Prime31;

namespace Engine.IAP.Android
{
    public class AndroidIABPayment : BasePayment
    {
        /// <summary>
        /// Static, so it holds the result of the last billing-support event. Each Initialize resets
        /// it to false until billingSupportedEvent fires.
        /// </summary>
        private static bool _isInitial = false;

        public override void Initialize(bool debug)
        {
            base.Initialize(debug);
            _isInitial = false;
            
            GoogleIABManager.billingSupportedEvent += new System.Action(billingSupportedEvent);
            GoogleIABManager.billingNotSupportedEvent += new System.Action<string>(billingNotSupportedEvent);
            GoogleIABManager.queryInventorySucceededEvent += new System.Action<System.Collections.Generic.List<GooglePurchase>, System.Collections.Generic.List<GoogleSkuInfo>>(queryInventorySucceededEvent);
            GoogleIABManager.queryInventoryFailedEvent += new System.Action<string>(queryInventoryFailedEvent);
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new System.Action<string, string>(purchaseCompleteAwaitingVerificationEvent);
            GoogleIABManager.purchaseSucceededEvent += new System.Action<GooglePurchase>(purchaseSucceededEvent);
            GoogleIABManager.purchaseFailedEvent += new System.Action<string, int>(purchaseFailedEvent);
            GoogleIABManager.consumePurchaseSucceededEvent += new System.Action<GooglePurchase>(consumePurchaseSucceededEvent);
            GoogleIABManager.consumePurchaseFailedEvent += new System.Action<string>(consumePurchaseFailedEvent);

            GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        }

        public override bool IsSupportPayment()
        {
            return _isInitial;
        }

        /// <summary>
        /// Returns false without querying when BasePayment refuses because an earlier product
        /// request is still waiting. Otherwise it logs each id and returns true, and the result
        /// reaches the waiter later from the inventory events or, in debug mode, from
        /// DebugGetProductList.
        /// </summary>
        public override bool GetProductList(string[] productIds, WaitForGetProduct waitForGetProduct)
        {
            if (base.GetProductList(productIds, waitForGetProduct))
            {
                for (int i = 0; i < productIds.Length; ++i)
                {
                    DebugEx.Log("[" + productIds[i] + "]");
                }

                if (_debug)
                {
                    CoroutineEx.StartCoroutine(DebugGetProductList(productIds));
                }
                else
                {
                    GoogleIAB.queryInventory(productIds);
                }
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same gate applies: a purchase still waiting blocks a new one. The outcome reaches
        /// the waiter through purchaseSucceededEvent or purchaseFailedEvent, or through
        /// DebugPurchase in debug mode.
        /// </summary>
        public override bool Purchase(string productId, WaitForPurchase waitForPurchase)
        {
            if (base.Purchase(productId, waitForPurchase))
            {
                DebugEx.Log(productId);
                if (_debug)
                {
                    CoroutineEx.StartCoroutine(DebugPurchase(productId));
                }
                else
                {
                    GoogleIAB.purchaseProduct(productId);
                }
                return true;
            }
            return false;
        }

        #region Event
        private void billingSupportedEvent()
        {
            DebugEx.Log("billingSupportedEvent");
            _isInitial = true;
        }

        private void billingNotSupportedEvent(string error)
        {
            DebugEx.Log("billingNotSupportedEvent: " + error);
            _isInitial = false;
        }

        /// <summary>
        /// Every returned SKU becomes an IAPProductStruct in the plugin's order, and the waiter is
        /// released with them, where RequestProduct.Add drops ids that were not requested. Each
        /// owned purchase is consumed only afterwards. With 2 SKUs and 1 owned purchase, the waiter
        /// gets 2 products and one consume call is made.
        /// </summary>
        private void queryInventorySucceededEvent(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus)
        {
            DebugEx.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Prime31.Utils.logObject(purchases);
            Prime31.Utils.logObject(skus);

            IAPProductStruct[] productStructs = new IAPProductStruct[skus.Count];
            for (int i = 0; i < productStructs.Length; ++i)
            {
                productStructs[i] = new IAPProductStruct(skus[i].productId, skus[i].title, skus[i].description, skus[i].price);
            }
            _waitForGetProduct.ReceivedData(productStructs);

            for (int i = 0; i < purchases.Count; ++i)
            {
                GoogleIAB.consumeProduct(purchases[i].productId);
            }
        }

        private void queryInventoryFailedEvent(string error)
        {
            DebugEx.Log("queryInventoryFailedEvent: " + error);
            _waitForGetProduct.ReceivedFail(error);
        }

        private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            DebugEx.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        }

        /// <summary>
        /// The transaction goes to the waiter before the product is consumed. Consume results are
        /// only logged by the two handlers below.
        /// </summary>
        private void purchaseSucceededEvent(GooglePurchase purchase)
        {
            DebugEx.Log("purchaseSucceededEvent: " + purchase.ToString());
            IAPTransactionStruct transactionStruct = new IAPTransactionStruct(purchase.productId, purchase.orderId, purchase.originalJson, purchase.signature);
            _waitForPurchase.ReceivedData(transactionStruct);
            GoogleIAB.consumeProduct(purchase.productId);
        }

        /// <summary>
        /// The response code is only logged; the waiter receives just the error text.
        /// </summary>
        private void purchaseFailedEvent(string error, int response)
        {
            DebugEx.Log("purchaseFailedEvent: " + error + ", response: " + response);
            _waitForPurchase.ReceivedFail(error);
        }

        private void consumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            DebugEx.Log("consumePurchaseSucceededEvent: " + purchase);
        }

        private void consumePurchaseFailedEvent(string error)
        {
            DebugEx.Log("consumePurchaseFailedEvent: " + error);
        } 
        #endregion
    }
}
