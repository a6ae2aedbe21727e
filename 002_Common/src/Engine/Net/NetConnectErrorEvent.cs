#region Header
/**
 * 底層網路連線錯誤的事件
 *
 *
 * @file NetConnectErrorEvent.cs
 */
#endregion Header

using System;
using UnityEngine;

namespace Engine.Net
{
	/// <summary>
	///
	/// </summary>
	public class NetConnectErrorEvent : NetBaseEvent< NetConnectErrorEvent > 
	{
		/// <summary>
		/// Param layout depends on ErrType. ERROR_TYPE_CMD_STATUS carries {rid, status},
		/// ERROR_TYPE_REQUEST_STATUS carries {status}, and the JSON errors carry the exception
		/// text.
		/// </summary>
		public NetConnectErrorEvent( NetConnectErrorType errType, object[] param = null )
		{
			ErrType = errType;
			Param = param;
		}
			
		////////////////////////////
		/// 屬性
		////////////////////////////
		/// <summary>
		/// 錯誤類別
		/// </summary>
		[JsonName("Type")]
		public NetConnectErrorType ErrType{ get; set; }
		
		/// <summary>
		/// 附加參數
		/// </summary>
		[JsonName("Param")]
		public object[] Param{ get; set; }
	}
}
