#region Header
/**
 * 請求等待
 *
 *
 * @file WaitForRequest.cs
 */
#endregion Header

using System;
using System.Collections;
using UnityEngine;
using Engine.Utility;

namespace Engine.Net
{
	/// <summary>
	/// 發送請求並等待結果回應
	/// </summary>
	public class WaitForRequest : IEnumerator
	{	
		/// <summary>
		/// Unity resumes a coroutine yielding this object only once MoveNext returns false, which
		/// happens after SetResultData.
		/// </summary>
		public WaitForRequest( INetRequest request )		
		{
			Request = request;
			waiting = true;
		}

		public INetRequest Request { get; private set; }

		public int Rid { get{ return Request.GetRequestId(); } }

		public void SetResultData( Json result ) {

			// A null result leaves the request's Status and Result untouched but still ends the
			// wait, so null signals failure.
			if( result != null ) {
				//轉成對應的Rsponse封包
				Request.SetResultData( result );
				//收到正確封包
			}

			waiting = false;
		}



		////////////////////////
		/// IEnumerator
		////////////////////////
		private bool waiting;

		public object Current{ get { return null; } }

		/// <summary>
		/// With Current null, Unity polls MoveNext once per frame.
		/// </summary>
		public bool MoveNext(){ return waiting; }

		public void Reset(){ throw new System.NotSupportedException(); }
	}
}
