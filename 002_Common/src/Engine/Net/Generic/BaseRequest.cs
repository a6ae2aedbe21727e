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

namespace Engine.Net.Generic
{
	/// <summary>
	/// 封包的抽象類別
	/// </summary>
	public abstract class BaseRequest< ResultClass > : INetRequest 
		where ResultClass : class, new()
	{	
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
		public ResultClass Result { get; set; }


		public Json GetRequestPacketProtocol() {

			// Builds the same packet as the non-generic request: rid plus either the serialized
			// subclass properties or SingleValue.
			Json packet = new Json();
			packet["rid"] = Rid;

			if( SingleValue == null ) {
				packet["data"] = Json.Parse( this );
			} else {
				packet["data"] = SingleValue;
			}

			return packet;
		}

		public void SetResultData( Json result ) {

			// Status comes from "status", and "data" is converted into ResultClass. ResultClass is
			// limited to classes with a parameterless constructor.
			Status = result["status"].IntValue;
			//自動反序列化類別
			Result = result["data"].ConvertTo< ResultClass >();
		}

		public int GetRequestId() {
			return Rid;
		}

		public virtual Json GetDebugData() { 
			// The base only logs and returns null. Subclasses override it to return a made-up
			// response that has "status" and "data", as LoginRequest does.
			DebugEx.LogError("[Error] the function GetDebugData in request id [" + Rid + "] must be override.");
			return null; 
		}
	}

}
