/*
 * Caller-side record of a product-list request. It holds the ids asked for, the received products
 * that match them, and an error text that stays empty on success.
 */
using System.Collections.Generic;

namespace Engine.IAP
{
    public class RequestProduct
    {
        public string[] RequestProductIds;
        public IList<IAPProductStruct> ProductStruct;

        public RequestProduct(params string[] ids)
        {
            RequestProductIds = ids;
            ProductStruct = new List<IAPProductStruct>();
            Error = string.Empty;
        }

        public string Error { get; set; }

        public bool IsSucceed { get { return Error.ExIsNullOrEmpty(); } }

        /// <summary>
        /// Matching is an exact string comparison against the requested ids. A product not asked
        /// for is logged and dropped, and a repeated id is added each time it arrives.
        /// </summary>
        public void Add(IAPProductStruct product)
        {
            for (int i = 0; i < RequestProductIds.Length; ++i)
            {
                if (RequestProductIds[i].Equals(product.Id))
                {
                    ProductStruct.Add(product);
                    return;
                }
            }
            DebugEx.LogWarning("不是我要請求的商品名稱 [" + product.Id + "]");
        }
    }
}
