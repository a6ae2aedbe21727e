#region Header
/**
 * 底層網路遮罩的事件
 *
 *
 * @file NetMaskEvent.cs
 */
#endregion Header

using UnityEngine;

namespace Engine.Net
{
	/// <summary>
	/// 
	/// </summary>
	public class NetMaskData {

		/// <summary>
		/// MaskPriority is the enum value of maskType. When requests are merged, RequestBuf keeps
		/// the mask with the highest priority.
		/// </summary>
		public NetMaskData( NetMaskType maskType, params object[] param ) {
			MaskType = maskType;
			Param = param;
		}

		///////////////////////
		/// 屬性
		///////////////////////
		/// <summary>
		/// 
		/// </summary>
		public NetMaskType MaskType { get; private set; }

		/// <summary>
		/// 
		/// </summary>
		public object[] Param { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int MaskPriority { get{ return (int) MaskType; } }
	}

	/// <summary>
	///
	/// </summary>
	public class NetMaskEvent : NetBaseEvent< NetMaskEvent > 
	{
		/// <summary>
		/// NetBaseControl raises OPEN when a post starts and CLOSE 0.1 s after it completes or
		/// fails, with the same mask data both times.
		/// </summary>
		public NetMaskEvent( NetMaskEventType evtType, NetMaskData data ) {
			EvtType = evtType;
			Data = data;
		}
			
		////////////////////////////
		/// 屬性
		////////////////////////////
		/// <summary>
		/// 
		/// </summary>
		public NetMaskEventType EvtType{ get; private set; }
		
		/// <summary>
		/// 
		/// </summary>
		public NetMaskData Data{ get; private set; }
	}
}
