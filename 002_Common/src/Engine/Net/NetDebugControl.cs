/*
 * Offline network control that reports itself always ready and connected. It answers each queued
 * game request at once with that request's own debug data, with no network traffic; login is not
 * handled and only logs an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

namespace Engine.Net
{
	public class NetDebugControl : NetBaseControl
	{
		public NetDebugControl(string path) : base(path)
		{
		}

		public override bool IsReadyToSend()
		{
			return true;
		}
		
		public override bool IsConnect()
		{
			return true;
		}
/// 用調試狀態登入遊戲
		public override IEnumerator SendLoginRequests(RequestBuf buffer)
		{
			DebugEx.LogError("要測試登入請求的Debug尚未實做方法");
			yield break;
		}
/// 用調試狀態進行遊戲中網路請求
		public override IEnumerator SendGameRequests(RequestBuf buffer)
		{
			ReceiveData(buffer.queue);
			yield break;
		}

		private void ReceiveData(IDictionary<int, WaitForRequest> requestQueue)
		{
			foreach (KeyValuePair<int, WaitForRequest> req in requestQueue)
			{
				NetBaseEvent<NetConnectEvent>.DispatchEvent(new NetConnectEvent(NetConnectType.EVENT_TYPE_RECVREQUEST_ONE, new object[]{ req.Key }));
				Json debugResult = req.Value.Request.GetDebugData();
				req.Value.SetResultData(debugResult);
			}
			// Cleared after the loop, since changing a dictionary inside foreach throws; each
			// request is thus answered once.
			requestQueue.Clear();
		}
	}
}
