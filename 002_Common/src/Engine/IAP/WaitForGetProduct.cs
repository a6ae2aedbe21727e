/*
 * Unity coroutine body that lasts until the backend calls ReceivedData or ReceivedFail. MoveNext
 * returns true while waiting and Current is null, so the coroutine resumes every frame until then.
 */
using System.Collections;

namespace Engine.IAP
{
    public class WaitForGetProduct : IEnumerator
    {
        public RequestProduct Request { get; private set; }
        private bool waiting;

        public WaitForGetProduct(RequestProduct request)
        {
            Request = request;
            waiting = true;
        }

        /// <summary>
        /// Products pass through RequestProduct.Add, so only requested ids are kept.
        /// </summary>
        public void ReceivedData(IAPProductStruct[] productStruct)
        {
            for (int i = 0; i < productStruct.Length; ++i)
            {
                Request.Add(productStruct[i]);
            }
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

        public void Reset()
        {
            throw new System.NotSupportedException();
        }
    }
}
