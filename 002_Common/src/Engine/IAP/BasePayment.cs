/*
 * Base for payment backends. It holds at most one pending product request and one pending
 * purchase, each as a waiter that the subclass fills when the store answers. It also keeps a debug
 * flag and two coroutines that fake store answers after half a second.
 */
using UnityEngine;
using System.Collections;

namespace Engine.IAP
{
    public abstract class BasePayment
    {
        protected WaitForGetProduct _waitForGetProduct;
        protected WaitForPurchase _waitForPurchase;
        protected bool _debug;

        protected BasePayment() { }

        public virtual void Initialize(bool debug)
        {
            _debug = debug;
        }

        public virtual bool IsSupportPayment()
        {
            return false;
        }

        /// <summary>
        /// A new request is refused only while the stored waiter's MoveNext still returns true,
        /// that is, before it has received data or a failure. A finished or absent waiter is
        /// replaced.
        /// </summary>
        public virtual bool GetProductList(string[] productIds, WaitForGetProduct waitForGetProduct)
        {
            if (_waitForGetProduct != null && _waitForGetProduct.MoveNext())
            {
                return false;
            }
            _waitForGetProduct = waitForGetProduct;
            return true;
        }

        public virtual bool Purchase(string productId, WaitForPurchase waitForPurchase)
        {
            if (_waitForPurchase != null && _waitForPurchase.MoveNext())
            {
                return false;
            }
            _waitForPurchase = waitForPurchase;
            return true;
        }

        protected IEnumerator DebugGetProductList(string[] productIds)
        {
            IAPProductStruct[] products = new IAPProductStruct[productIds.Length];
            for (int i = 0; i < products.Length; ++i)
            {
                // Each fake product gets the requested id, fixed name and description text, and a
                // price string ending in its index. For example, ids a and b give prices ending in
                // 0 and 1.
                products[i] = new IAPProductStruct(productIds[i], "商品名稱", "商品描述", "(測試)NT$" + i);
            }
            yield return new WaitForSeconds(0.5f);
            _waitForGetProduct.ReceivedData(products);
        }

        protected IEnumerator DebugPurchase(string productId)
        {
            IAPTransactionStruct transactionStruct = new IAPTransactionStruct(productId, "123.321", string.Empty, string.Empty);
            yield return new WaitForSeconds(0.5f);
            _waitForPurchase.ReceivedData(transactionStruct);
        }
    }
}
