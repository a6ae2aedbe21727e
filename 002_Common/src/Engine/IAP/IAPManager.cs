/*
 * Static entry point for in-app purchases. Initialize always creates the Android billing backend.
 * Each request is wrapped in a waiter and passed to the backend, and if accepted, the waiter runs
 * as a coroutine until the backend reports back.
 */
using Engine.IAP.Android;
using UnityEngine;

namespace Engine.IAP
{
    public class IAPManager
    {
        private static BasePayment _basePayment;

        public static void Initialize(bool debug = false)
        {
            _basePayment = new AndroidIABPayment();
            _basePayment.Initialize(debug);
        }

        public static Coroutine GetProductList(RequestProduct request)
        {
            WaitForGetProduct waitForGetProduct = new WaitForGetProduct(request);
            // A null return means the backend refused because an earlier request is still pending,
            // and the request object stays untouched.
            if (_basePayment.GetProductList(request.RequestProductIds, waitForGetProduct))
            {
                return CoroutineEx.StartCoroutine(waitForGetProduct);
            }
            return null;
        }

        public static Coroutine Purchase(RequestTransaction request)
        {
            WaitForPurchase waitForPurchase = new WaitForPurchase(request);
            if (_basePayment.Purchase(request.RequestTransactionId, waitForPurchase))
            {
                return CoroutineEx.StartCoroutine(waitForPurchase);
            }
            return null;
        }
    }
}
