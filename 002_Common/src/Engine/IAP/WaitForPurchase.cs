/*
 * Waiting coroutine for one purchase. It keeps yielding null each frame until ReceivedData stores
 * the transaction or ReceivedFail stores the error text.
 */
using System.Collections;

namespace Engine.IAP
{
    public class WaitForPurchase : IEnumerator
    {
        public RequestTransaction Request { get; private set; }
        private bool waiting;

        public WaitForPurchase(RequestTransaction request)
        {
            Request = request;
            waiting = true;
        }

        public void ReceivedData(IAPTransactionStruct transactionStruct)
        {
            Request.SetTransaction(transactionStruct);
            waiting = false;
        }

        public void ReceivedFail(string error)
        {
            Request.Error = error;
            waiting = false;
        }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return waiting;
        }

        /// <summary>
        /// Reset throws, so a finished waiter cannot be rewound; a new one is made per purchase.
        /// </summary>
        public void Reset()
        {
            throw new System.NotSupportedException();
        }
    }
}
