#region Header
/**
 * 請求封包
 *
 *
 * @file RequestBase.cs
 */
#endregion Header


using System;
using UnityEngine;
using Engine.Utility;

namespace Engine.Net
{
	/// <summary>
	/// 封包的抽象類別
	/// </summary>
	public abstract class BaseRequest : INetRequest
	{	
		/// <summary>
		/// Subclasses must override Rid. The base getter throws, so GetRequestPacketProtocol and
		/// GetRequestId fail for a type that does not override it.
		/// </summary>
		protected BaseRequest()
		{
		}

		/// <summary>
		/// 決定要用哪個封包
		/// </summary>
		[JsonIgnore]
		public virtual int Rid{ get { throw new NotImplementedException( "繼承BaseRequest必須覆寫Rid" ); } }
		
		/// <summary>
		/// 是否為單值封包
		/// </summary>
		[JsonIgnore]
		public Json SingleValue{ get; set; }

		/// <summary>
		/// 收到封包後的狀態
		/// </summary>
		[JsonIgnore]
		public int Status { get; set; }

		/// <summary>
		/// 收到的封包數據
		/// </summary>
		[JsonIgnore]
		public Json Result { get; set; }




		public Json GetRequestPacketProtocol() {

			Json packet = new Json();
			// The packet is {"rid": Rid, "data": ...}. With no SingleValue, data is this object
			// serialized by Json.Parse, leaving out the JsonIgnore properties. Otherwise
			// SingleValue is sent as is, as LoginRequest does.
			packet["rid"] = Rid;

			if( SingleValue == null ) {
				packet["data"] = Json.Parse( this );
			} else {
				packet["data"] = SingleValue;
			}

			return packet;
		}

		public void SetResultData( Json result ) {

			// Expects each server entry to carry "status" and "data". Result keeps the raw data
			// node.
			Status = result["status"].IntValue;
			Result = result["data"];
		}

		public int GetRequestId() {
			return Rid;
		}

		public virtual Json GetDebugData() { 
			DebugEx.LogError("[Error] the function GetDebugData in request id [" + Rid + "] must be override.");
			return null; 
		}
	}

}
