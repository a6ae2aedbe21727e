/*
 * Describes one completed store transaction and builds a Json receipt from it. The two
 * constructors differ in the receipt keys and in PlatformType.
 */
using Engine.Utility;
namespace Engine.IAP
{
    public class IAPTransactionStruct
    {
        /// <summary>
        /// The Google Play backend uses this form: PlatformType 1, with the raw purchase JSON under
        /// data and the signature under signature.
        /// </summary>
        public IAPTransactionStruct(string productId, string orderId, string originalJson, string signature)
        {
            ProductId = productId;
            TransactionId = orderId;
            OriginalData = originalJson;
            Signature = signature;
            PlatformType = 1;
            Receipt = new Json();
            Receipt["data"] = OriginalData;
            Receipt["signature"] = Signature;
        }

        /// <summary>
        /// PlatformType 2, with the one receipt string under receipt-data. Signature stays null.
        /// </summary>
        public IAPTransactionStruct(string productIdentifier, string transactionIdentifier, string base64EncodedTransactionReceipt)
        {
            ProductId = productIdentifier;
            TransactionId = transactionIdentifier;
            OriginalData = base64EncodedTransactionReceipt;
            PlatformType = 2;
            Receipt = new Json();
            Receipt["receipt-data"] = OriginalData;
        }

        public string ProductId { get; private set; }

        public string TransactionId { get; private set; }

        public string OriginalData { get; private set; }

        public string Signature { get; private set; }

        public int PlatformType { get; private set; }

        public Json Receipt { get; private set; }
    }
}
