#region Header
/**
 * 底層網路連線的事件
 *
 *
 * @file NetConnectEvent.cs
 */
#endregion Header

using System;
using UnityEngine;

namespace Engine.Net
{
	/// <summary>
	///
	/// </summary>
	public class NetConnectEvent : NetBaseEvent< NetConnectEvent > 
	{
		/// <summary>
		/// Param is left null for most event types. EVENT_TYPE_RECVREQUEST_ONE carries {rid}, and
		/// EVENT_TYPE_REQUEST_TIMEOUT carries the failed WWWRequest.
		/// </summary>
		public NetConnectEvent( NetConnectType evtType, object[] param = null )
		{
			EvtType = evtType;
			Param = param;
		}
			
		////////////////////////////
		/// 屬性
		////////////////////////////
		/// <summary>
		/// 事件類別
		/// </summary>
		[JsonName("Type")]
		public NetConnectType EvtType{ get; set; }
		
		/// <summary>
		/// 附加參數
		/// </summary>
		[JsonName("Param")]
		public object[] Param{ get; set; }
	}
}
