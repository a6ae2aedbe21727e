/*
 * Caller-side record of one purchase request. It holds the product id bought, the resulting
 * transaction, and an error text that stays empty on success.
 */
namespace Engine.IAP
{
    public class RequestTransaction
    {
        public string RequestTransactionId;

        public RequestTransaction(string id)
        {
            RequestTransactionId = id;
            TransactionStruct = null;
            Error = string.Empty;
        }

        public IAPTransactionStruct TransactionStruct { get; set; }

        public string Error { get; set; }

        public bool IsSucceed { get { return Error.ExIsNullOrEmpty(); } }

        /// <summary>
        /// A product id that differs from the requested one only logs a warning; the transaction is
        /// stored either way.
        /// </summary>
        public void SetTransaction(IAPTransactionStruct transactionStruct)
        {
            if (!RequestTransactionId.Equals(transactionStruct.ProductId))
            {
                DebugEx.LogWarning("不是我要購買的商品 [" + transactionStruct.ProductId + "]");
            }
            TransactionStruct = transactionStruct;
        }
    }
}
